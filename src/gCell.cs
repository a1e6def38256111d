/*
 * Holds two light objects, l_y and l_r, and lets callers show or hide each one and set its
 * gLighter isSelected flag.
 */
using UnityEngine;

public class gCell : MonoBehaviour {
	public bool withTurrel;
	public GameObject l_y;
	public GameObject l_r;
	public void SetY(bool isOn){
		l_y.GetComponent<gLighter> ().isSelected = isOn;
	}
	public void SetR(bool isOn){
		l_r.GetComponent<gLighter> ().isSelected = isOn;
	}
	public void SetActiveY(bool isActive){
		l_y.SetActive(isActive);
	}
	public void SetActiveR(bool isActive){
		l_r.SetActive(isActive);
	}
}
