/*
 * Follows the target in each LateUpdate while the target car is alive. It smooths the camera's x,
 * height and follow distance toward goals that change once the car has been boosting for at least
 * one second or has controls disabled. Start registers the camera in DriveOrDie.playerCamera. Z is
 * not damped directly: it is the target's z plus the smoothed follow distance.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour {

	public Transform target;
	public float targetFollowHeightBoost = 6.6f;
	public float targetFollowHeight = 3f;
	public float targetFollowDistanceBoost = -13.5f;
	public float targetFollowDistance = -10f;
	
	public float followHeight = 10f;
	private float followDistance = 3f;
	
	public float smoothTime = 0.3f;
	
	public Vector3 offset = new Vector3(0, 0, 0);
	
	public Camera myCamera;
	private Transform thisTransform;
	public PlayerCarControllerC targetCar;
	public bool boostStrafing;
	public bool nonboostStrafing;
	
	/// <summary>
	/// SmoothDamp keeps its per-axis speeds in velocity.x and velocity.y between frames so the
	/// motion stays continuous.
	/// </summary>
	Vector3 velocity;
	float velFOV = 0;
	float velFollow = 0;
	float velFollowH = 0;
	float velX;
	float velY;
	float velZ;

	public bool isStarting;
	
	void Start() {
		thisTransform = transform;
		DriveOrDie.playerCamera = this;
		isStarting = false;
	}

	void LateUpdate () {
		if(!targetCar.dead) {
			float speed = targetCar.currentSpeed;
			
			if (speed < 0) {
				speed = 0;
			}
			
			if (speed > 75) {
				speed = 75;
			}
	 		
			
			if(targetCar.controlsDisabled)
			{
				// These assignments change the fields themselves, and this method never puts the
				// old values back. The closer, higher framing therefore lasts after controls
				// return.
				targetFollowHeight = 7.4f;
				targetFollowDistance = -5f;
			}
			
			float targetX;
			
			// Boost framing starts only after one second of boost. By default it pulls the camera
			// back toward -13.5 and up toward 6.6 with about 0.4 seconds of damping.
			if (targetCar.isBoosting && targetCar.BoostTime >= 1.0f) {
				followDistance = Mathf.SmoothDamp(followDistance, targetFollowDistanceBoost, ref velFollow, 0.4f);
				followHeight = Mathf.SmoothDamp(followHeight, targetFollowHeightBoost, ref velFollowH, 0.4f);
				
				if(boostStrafing){
					// Strafing leads the target outward: at target x 6 the goal is 6 + 2 = 8 while
					// boosting, or 6 + 1.33 in the non-boost branch.
					float multi = target.position.x/3;
					targetX = Mathf.SmoothDamp(thisTransform.position.x, target.position.x+multi, ref velocity.x, smoothTime);
				}
				else{
					targetX = Mathf.SmoothDamp(thisTransform.position.x, target.position.x, ref velocity.x, smoothTime);
				}
			} else {
				// offset.y and offset.z shift only the non-boost goals; the boost branch ignores
				// offset.
				followDistance = Mathf.SmoothDamp(followDistance, targetFollowDistance  + offset.z, ref velFollow, 0.4f);
				followHeight = Mathf.SmoothDamp(followHeight, targetFollowHeight + offset.y, ref velFollowH, 0.4f);

				if(nonboostStrafing){
					float multi = target.position.x/4.5f;
					targetX = Mathf.SmoothDamp(thisTransform.position.x, target.position.x+multi, ref velocity.x, smoothTime);
				}
				else{
					targetX = Mathf.SmoothDamp(thisTransform.position.x, target.position.x + offset.x, ref velocity.x, smoothTime);
				}
			}
			
			float targetZ = target.position.z + followDistance;
			float newY = Mathf.SmoothDamp(thisTransform.position.y, followHeight, ref velocity.y, smoothTime);
			thisTransform.position = new Vector3(targetX, newY, targetZ);
		}
	}
}
