/*
 * While the mouse button is up, eases a Scrollbar toward the nearest of its step positions and
 * writes that step index to the manager's CURRENT_LEVEL.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
public class SliderController : MonoBehaviour {
	public  int steps;
	public  float currStep;
	public gManager manager;
	private bool isCorrect;
	private Scrollbar scroll;
	public int currentLevelId;
	// Use this for initialization
	void Start () {
		scroll = GetComponent<Scrollbar>();



	}
	
	// Update is called once per frame
	void Update () {
		if (!Input.GetMouseButton(0)){
			// Example: steps 4 and value 0.6 give round(2.4) = 2, so the bar eases 10% per frame
			// toward 0.5 and the level id becomes 2.
			currStep = Mathf.Round(scroll.value * steps);
			scroll.value = Mathf.Lerp (scroll.value, currStep / steps, 0.1f);
			
			currentLevelId = (int)currStep;
			manager.CURRENT_LEVEL = currentLevelId;
		}
	}
	public void SetCorrect(bool isOn){
		isCorrect = isOn;
	}
}
