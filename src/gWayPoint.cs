/*
 * A waypoint that hides its mesh; nextPoint gives bots their next target.
 */
using UnityEngine;

public class gWayPoint : MonoBehaviour {
	public Transform nextPoint;
	
	private void Awake() {
		GetComponent<MeshRenderer>().enabled = false;
	}
}
