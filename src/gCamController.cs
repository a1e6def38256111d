using UnityEngine;

public class gCamController : MonoBehaviour {
	Vector3 needPos;
	Vector3 oldPos;
	Vector3 newPos;
	public float rectX;
	public float rectY;
	public float rectZup;
	public float rectZdown;
	public float speed;
	public float perspectiveZoomSpeed = 0.2f;        // The rate of change of the field of view in perspective mode.
	public float orthoZoomSpeed = 0.5f;        // The rate of change of the orthographic size in orthographic mode.
	private Vector3 oldCamPos;
	private bool isMoving;
	void Update () {
		Controller();

	}

	void Controller(){
		bool control = false;
		// Input in the bottom 10% of the screen is ignored for both panning and zooming.
		if(Input.mousePosition.y/Screen.height>0.1f) control = true;
		if (control) {
			// If there are two touches on the device...
			if (Input.touchCount == 2) {
				// ... zoom
				PinchZoom ();
			}else{
				CheckPointer();
			}
			
			
		}
		RePosition(); // Всегда вызывается для рассчета движения      
		
	}
	
	void RePosition (){

		float changeX = transform.position.x;
		// kXn maps a field of view of 25 to 60 onto 1 to 0, so 42.5 gives 0.5. Zooming in widens
		// the allowed pan range.
		float kXn = 1f-(Camera.main.fieldOfView-25)/35f;
		changeX = Mathf.Clamp(changeX,-rectX*kXn,rectX*kXn);
	
		// Zooming in stretches the z range, down by up to 25 and up by up to 5.
		float clampedZ = Mathf.Clamp(transform.position.z, rectZdown-kXn*25, rectZup+kXn*5);
		transform.position = new Vector3(changeX, rectY, clampedZ); 
	}
	void PinchZoom(){
		// Store both touches.
		Touch touchZero = Input.GetTouch(0);
		Touch touchOne = Input.GetTouch(1);
		
		// Find the position in the previous frame of each touch.
		Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
		Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
		
		// Find the magnitude of the vector (the distance) between the touches in each frame.
		float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
		float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

		// Find the difference in the distances between each frame.
		float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
		// If the camera is orthographic...
		if (Camera.main.orthographic)
		{
			// ... change the orthographic size based on the change in distance between the touches.
			Camera.main.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;
			
			// Make sure the orthographic size never drops below zero.
			Camera.main.orthographicSize = Mathf.Max(Camera.main.orthographicSize, 0.1f);
		}
		else
		{
			// Otherwise change the field of view based on the change in distance between the touches.
			Camera.main.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;
			// The range 25 to 60 matches kXn, which keeps it between 0 and 1.
			Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, 25f, 60f);
		}
	}

	void CheckPointer(){
		
		if (Input.GetMouseButtonDown(0)) {	
			RaycastHit rayHit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// A drag starts only when the ray hits something on layer 8 tagged Ground within 300
			// units.
			if(Physics.Raycast(ray,out rayHit, 300,(1 << 8))){
				
				if( rayHit.collider.tag=="Ground") {
					isMoving = true;
					oldPos = Input.mousePosition;
					oldCamPos = transform.position;
				}
			}
		}
		if(isMoving){
			// The pan is the fraction of the screen dragged times speed, moving opposite to the
			// finger. Dragging half the height with speed 40 moves z by 20.
			float z = Input.mousePosition.y/Screen.height - oldPos.y/Screen.height;
			z = oldCamPos.z - z*speed;
			
	
		
			float x = Input.mousePosition.x/Screen.width - oldPos.x/Screen.width;
			x = oldCamPos.x - x*speed;
			float kXn = 1f-(Camera.main.fieldOfView-25)/35f;
			x = Mathf.Clamp(x,-rectX*kXn,rectX*kXn);
			// z is not clamped here; RePosition clamps it later in the same frame.
			transform.position = new Vector3(x, rectY, z); 
			
			
		}
		if ( Input.GetMouseButtonUp(0)){
			isMoving =false;
			
		}
	}
}
