using UnityEngine;
using System.Collections;

public class TrafficCar : MonoBehaviour
{
	public int lane;
	public CarAction state;
	
	public float currentSpeed;

	private Transform carTransform;
	public Quaternion goalRotation;

	// Use this for initialization
	void Start ()
	{
		carTransform = transform;
	}
	
	public void MoveForward()
	{
		if(carTransform)
		{
			if(state == CarAction.dead)
			{
				return;
			}
			
			// Moves along z only; a negative speed drives the car the wrong way.
			carTransform.position += new Vector3(0, 0, currentSpeed * Time.deltaTime);
			if(state == CarAction.cruising)
			{
				// Turns back to goalRotation by up to 50 degrees a second, only while cruising.
				transform.rotation = Quaternion.RotateTowards(transform.rotation, goalRotation, Time.deltaTime * 50f);
			}
		}
	}
	
	//This car no longer is controlled by the road, so it will be destroyed by hitTheRoad when it goes behind player
	public void BlowUp()
	{
		if(state != CarAction.dead)
		{
			DriveOrDie.SpawnExplosion(transform.position + new Vector3(0f, 1f, 0f));
			gameObject.layer = 1;
			transform.position = new Vector3(transform.position.x, 5, transform.position.z);
			rigidbody.AddForceAtPosition(Vector3.up * (250f) + Vector3.forward * 150f, transform.position, ForceMode.Impulse);
			state = CarAction.dead;
		}
	}
	
	public void ChangeLanes( int newLane, float newX )
	{
		StartCoroutine(ChangeLaneThread(newLane, newX));
	}

	/// <summary>
	/// Moves sideways linearly over about one second while swinging the nose out and back on a sine
	/// wave.
	/// </summary>
	IEnumerator ChangeLaneThread( int newLane, float newX )
	{
		state = CarAction.changingLanes;
		
		var initialRotation = transform.rotation;
		var startX = transform.position.x;
		var xMovement = newX - startX;
		lane = newLane;
		
		//Account for going the wrong way
		var direction = xMovement > 0 ? 1 : -1;
		// For cars driving backward the swing direction is mirrored so the nose still turns toward
		// the new lane.
		if(currentSpeed < 0)
			direction *= -1;
		
		float t = 0.0f;
		
		while(t < 1.0f)
		{
			// A car blown up during the change is no longer steered.
			if(state == CarAction.dead) yield break;
			//This part makes a loop and turns the car back the way it was initially.
			transform.Rotate(0.0f, Mathf.Sin(t * 2.0f * 3.1415f) * direction * 30.0f * Time.deltaTime, 0.0f);
			transform.position = new Vector3(startX + xMovement * t, transform.position.y, transform.position.z);
			yield return null;
			t += Time.deltaTime; 
		}
		// Snaps to the exact lane x and the starting rotation, since the per-frame steps never
		// land exactly.
		transform.position = new Vector3(newX, transform.position.y, transform.position.z);
		transform.rotation = initialRotation;
		state = CarAction.cruising;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.collider.gameObject.layer == 15)//PlayerAttack
		{
			BlowUp();
			// The coin spawns 5 units ahead of the wreck and is tied to the player.
			CoinSpawner.SpawnCoinAtPosition(transform.position + new Vector3(0f, 0f, 5f), DriveOrDie.PlayerTransform);
		}
	}
}
