using UnityEngine;

public class FadeDestroy : MonoBehaviour {
	public float time;
	private Material mat;  
	// Use this for initialization
	void Start () {
		mat = GetComponent<MeshRenderer>().material;
	
	}
	
	// Update is called once per frame
	void Update () {
		time -= Time.deltaTime;
		// Alpha follows the remaining time during the last second, then the object is destroyed
		// once time drops below zero.
		if(time< 1){
			if(time<0) Destroy(gameObject);
			mat.color = new Color(1f, 1f, 1f, time);
		}
	}
}
