using UnityEngine;

/// <summary>
/// Places the camera once in Awake, then eases it each frame so the target sits at (positionX,
/// positionY) in the viewport. Needs a Camera component on the same object.
/// </summary>
public class SmoothCamera2D : MonoBehaviour {

	public Transform target;					//What the camera should look at
	public float dampTime = 0.15f;				//Delay in following. 0 is a hard follow. 
	private Vector3 velocity = Vector3.zero;	//Used internally. Use this to match the velocity of another object (you might want to match the target's velocity)

	//Ratios of where the target should appear in the viewport. 0.5, 0.5 is dead-center. You can use this, for example, to keep the player in the bottom-left (like Ultra Street Fighter 4). The viewport bounds are (0, 0) on the bottom-left and (1, 1) on the top-right.
	public float positionX = 0.5f;
	public float positionY = 0.5f;

	//Use this bool to enable or disable height following. This example shows behaviour similar to Ultra Street Fighter 4, as positionY is only applied at the start, thereafter the camera only responds to the target's X position, not height
	public bool followHeight = true;

	//Move the camera to the right spot, instantly (i.e. at Scene load)
	void Awake(){
		if (target) {
			//Calculate the difference between where the camera actually currently is, and where we would like it to be
			Vector3 viewportPosition = this.GetComponent<Camera> ().WorldToViewportPoint (target.position);

			//Override the Y positioning if asked
			if(followHeight==false){
				// Taking the target's current viewport height makes the vertical shift zero, so
				// only X is corrected.
				positionY = viewportPosition.y;
			}

			//Shift the camera's position so that the target appears at (positionX, positionY) on the screen
			Vector3 shiftTo = target.position - this.GetComponent<Camera> ().ViewportToWorldPoint (new Vector3 (positionX, positionY, viewportPosition.z));


			//Calculate where the camera would end up as a result
			Vector3 destination = transform.position + shiftTo;

			//Jump to that position
			transform.position = destination;
		}
	}	

	//Normally we'd move the camera in LateUpdate, as all other objects should have updated positions by then
	//However Animation will override the camera position. If you make a camera pan using the legacy animation method, use Update
	void Update(){
		// With no target assigned the camera stays where it is; Awake only snaps when a target
		// exists at load time.
		if(target){
			//Calculate the difference between where the camera actually currently is, and where we would like it to be
			Vector3 viewportPosition = this.GetComponent<Camera> ().WorldToViewportPoint(target.position);
			
			//Override the Y positioning if asked
			if(followHeight==false){
				// Reassigned every frame, so any value set for positionY in the Inspector has no
				// effect while followHeight is off.
				positionY = viewportPosition.y;
			}

			//Shift the camera's position so that the target appears at (positionX, positionY) on the screen
			Vector3 shiftTo = target.position - this.GetComponent<Camera> ().ViewportToWorldPoint (new Vector3 (positionX, positionY, viewportPosition.z));

			//Calculate where the camera would end up as a result
			Vector3 destination = transform.position + shiftTo;

			//Then smoothly move to the correct position from wherever we were
			transform.position = Vector3.SmoothDamp (transform.position, destination, ref velocity, dampTime);
		}
	}
}
