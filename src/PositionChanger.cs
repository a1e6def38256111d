/*
 * Every half second, with a one-in-five chance (Random.Range(0,5) == 1), moves obj to a randomly
 * picked pos entry.
 */
using UnityEngine;

public class PositionChanger : MonoBehaviour {
	public Transform obj;
	public Transform[] pos;
	private float _t;
	// Update is called once per frame
	void Update () {
		_t += Time.deltaTime;
		if (_t > 0.5f) {
			_t = 0;
			if (Random.Range( 0, 5 ) == 1) {
				obj.position = pos[Random.Range( 0, pos.Length )].position;
			}
		}
	
	}
}
