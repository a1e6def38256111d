/*
 * Makes the sprite's alpha pulse as the absolute sine of a phase that advances only on every tenth
 * frame; while time is paused the sprite stays fully opaque.
 */
using UnityEngine;

public class gLighter : MonoBehaviour {
	private float _seed;
	private SpriteRenderer sprite;
	public bool isSelected = false;
	private float speed = 20f;

	void Start () {
		isSelected = false;
		sprite = GetComponent<SpriteRenderer>();
		sprite.color = new Color(1,1,1,Mathf.Abs(Mathf.Sin(_seed)));
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.frameCount % 10 == 0) {
			if(Time.timeScale != 0) {
				
				_seed += Time.deltaTime * speed;
				sprite.color = new Color(1,1,1,Mathf.Abs(Mathf.Sin(_seed)));
				
			}
			else {

				if(sprite.color.a != 1) {
					sprite.color = new Color(1,1,1,1);
					
			
				}

			}
		}
		
	}
	

}
