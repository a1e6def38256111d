/*
 * Spawns a copy of the tile prefab here about every 0.2 seconds.
 */
using UnityEngine;

public class gRoader : MonoBehaviour {
	public GameObject tile;
	private float t = 0.0f;
	private float delay = 0.2f;

	void Update () {
		t += Time.deltaTime;
		if(t > delay) {
			t = 0.0f;
			Instantiate(tile,transform.position,transform.rotation);
		}
	}

}
