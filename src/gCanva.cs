/*
 * Health bar held at a fixed 80-degree tilt. SetHealth sets the fill to health/maxHealth and sets
 * alpha to 4, which drains by one per second, so both images stay opaque for three seconds and
 * then fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class gCanva : MonoBehaviour {
	public Image img;
	public Image imgB;
	private float alpha;
	private Quaternion qua;
	// Use this for initialization
	void Start () {
		qua = Quaternion.Euler(80,0,0);
	}
	
	// Update is called once per frame
	void Update () {
		transform.rotation = qua;
		SetAlpha ();
	}
	public void SetHealth(int health,int maxHealth){
		alpha = 4;
		img.fillAmount = (float)health / maxHealth;
	}
	void SetAlpha(){
		if (alpha > 0) {
			alpha -= Time.deltaTime;
			if(alpha<0) alpha=0;
			}
		float val = alpha;

			if (val > 1) {
					val = 1;
				}
		// Colours are refreshed only every fifth frame.
		if (Time.frameCount % 5 == 0) {
			img.color = new Color (0, 1, 0, val);
			imgB.color = new Color (1, 0, 0, val);
				}
		}
	}
