using UnityEngine;
using System.Collections;

/// <summary>
/// Rival racer that rides beside the player at a drifting lead distance and swerves from side to
/// side. Player weapons do not damage it.
/// </summary>
public class BikeAIRaycastRacer : MonoBehaviour {
	// Controllable properties.
	protected Animator animator;
	
	// State Hashes
	private int stateDrive;	
	private int statePunch;	
	private int stateKick;
	private int stateDead;	

	
	// Track the player
	private Transform enemyTarget;
	
	// Animation Stuff
	public Transform myTransform;
	public AudioSource deathSound; 			// Audio sound to play when killed.

	//For the Bike AI
	private Vector3 offsetFromTarget;			//This is the offset between the player and the AI
	private PlayerCarControllerC enemyTargetCar;		//used to get how fast the player is going
	private  bool leftBlocked;						//raycast collision detection results
	private  bool rightBlocked;						//raycast collision detection results
	private bool forwardBlocked;					//raycast collision detection results
	private BikeAIState bikeState;					//the current state of the AI
	private float bikeSpeed;						//Actual Speed at which the AI bike and animation is going
	/// <summary>
	/// Grows by about 0.025 on average each tick, since the range is -0.25 to 0.30. Over a long
	/// ride the rival slowly pulls ahead.
	/// </summary>
	private float leadingDistance = -1f;					//How far ahead of the player the AI rides

	
	// If Animator triggered Attack animation has performed its second punch's contact point, perform the raycast
	void Attack()
	{
		if(enemyTarget.transform.position.x < myTransform.position.x)
		{
			animator.SetBool ("Punch", true);
		}
		else
		{
			animator.SetBool ("Kick", true);
		}
	}											
	
	void LateUpdate()
	{
		Vector3 targetTransformPosition = enemyTarget.position + offsetFromTarget;		//Position that is desired for the AI

	  	myTransform.position += new Vector3(0f, 0f, bikeSpeed * Time.deltaTime);		//The speed at which the AI bike should travel


		float speedModifier = 4.0f;														//unnecessary, but a stab at making the AI more Difficult
		//manage the AI's colision detection
		if(targetTransformPosition.x < myTransform.position.x)
		{
			if(leftBlocked)
				targetTransformPosition.x = myTransform.position.x;
		}
		else if(targetTransformPosition.x > myTransform.position.x)
		{
			if(rightBlocked)
				targetTransformPosition.x = myTransform.position.x;
		}
		//if forwardBlocked, follow player's slow speed
		if (targetTransformPosition.z > myTransform.position.z)
		{
			if (forwardBlocked)
				targetTransformPosition.z = myTransform.position.z;
		}

		myTransform.position = Vector3.MoveTowards(myTransform.position, targetTransformPosition, speedModifier * Time.deltaTime);
	}
	
	IEnumerator AnimateGamePlay()
	{
		float offsetX = 0f;																//Used to make the AI more random
		float offsetZ = 0f;

		
		offsetFromTarget = new Vector3(4, 0, -4);
		while(true)
		{	//manages the AI behaviours
			// Speed is skewed low, by -2 to +1.5 around the player's speed, so left alone it
			// drifts back.
			bikeSpeed = enemyTargetCar.currentSpeed + Random.Range(-2.0f, 1.50f);		//sets the speed of the AI and the speed of the animation
			leadingDistance += Random.Range (-0.25f, 0.30f);
			PerformCollisionRaycasts();													//checks if anything is infront, left or right of the AI

			switch(bikeState)															// follwo a state-machine structure
			{
			case BikeAIState.Following:
				offsetX = Random.Range(-0.2f, 0.2f);					//AI will randomly walk around the player
				offsetZ = Random.Range(-0.2f, 0.2f);

				// Adds to the existing x, so lateral jitter builds up between swerves.
				offsetFromTarget = new Vector3(offsetFromTarget.x + offsetX, 0, leadingDistance + offsetZ);

				// Values 2 and 3 keep following, so it swerves on only half of the ticks.
				int rnd = Random.Range (0, 4);
				if (rnd == 0)
				{	
					if(!leftBlocked)
					{	bikeState = BikeAIState.MovingLeft;	}
					if(!rightBlocked)
					{	bikeState = BikeAIState.MovingRight;	}
				}
				else if (rnd == 1)
				{	
					if(!rightBlocked)
					{	bikeState = BikeAIState.MovingRight;	}
					if(!leftBlocked)
					{	bikeState = BikeAIState.MovingLeft;	}
				}

				break;
			case BikeAIState.MovingLeft:

				offsetX = Random.Range(-0.3f, 0.3f);					//random movement
				offsetZ = Random.Range(-0.3f, 0.3f);

				offsetFromTarget = new Vector3( -3, 0, leadingDistance + (offsetZ));
				bikeState = BikeAIState.Following;
				break;
			case BikeAIState.MovingRight:

				offsetX = Random.Range(-0.3f, 0.3f);					//random movement
				offsetZ = Random.Range(-0.3f, 0.3f);
				offsetFromTarget = new Vector3( 3, 0, leadingDistance + (offsetZ));
				bikeState = BikeAIState.Following;
				break;
			}
			
			yield return new WaitForSeconds(0.75f);											//delay between behaviours
		}
	}

	void OnCollisionEnter(Collision collision) 
	{
		if(collision.gameObject.layer == 15) 	//  Player Weapons layer
		{
			// No damage
		}
		else if (collision.gameObject.layer == 8 || collision.gameObject.layer == 11)
		{
			//can't hurt team or Civilian enemies
		}
	}
	void Die()
	{
		StopAllCoroutines();
		deathSound.Play();
		animator.SetBool ("Killed", true);

		// Destruction is delayed so the crash animation can play.
		Object.Destroy( myTransform.gameObject, 2.5f);		//destroy gameobject after 2.5 seconds, so that crashing animation can play
	}


	void PerformCollisionRaycasts()
	{	
		leftBlocked = rightBlocked = forwardBlocked = false;
		
		RaycastHit hit;
            
		// Does the ray hit anything to the left
		if (Physics.Raycast(myTransform.position, Vector3.left, out hit, 3f))		//check left
		{
		    leftBlocked = true;
		}

		// Does the ray hit anything in front
		if (Physics.Raycast(myTransform.position, Vector3.forward, out hit, 2f))	//check front
		{
		    forwardBlocked = true;
		}

		// Does the ray hit anything to the right
		if (Physics.Raycast(myTransform.position, Vector3.right, out hit, 3f))		//check right
		{
		    rightBlocked = true;
		}
	}


	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == 15)	//  Player Weapons layer
		{
			// No damage
		}
	}

	
	void Start()
	{
		//Used to access the animator states and to manage the aimator
		animator = GetComponent<Animator>();
		
		enemyTarget = DriveOrDie.PlayerTransform;
		enemyTargetCar = enemyTarget.GetComponent<PlayerCarControllerC>();
		
		stateDrive = Animator.StringToHash("Base.DriveLoop");
		statePunch = Animator.StringToHash("Base.Kick1");
		stateKick = Animator.StringToHash("Base.Kick2");
		stateDead = Animator.StringToHash("Base.Crash");

		animator.SetFloat( "Speed", 1f );

		myTransform.position = enemyTarget.position + new Vector3(2,0,-15);
		offsetFromTarget =  new Vector3(2,0,-15);		//Initial offset do that AI goes behind the player

		StartCoroutine(AnimateGamePlay());
	}

	void Update () 
	{ 
		//basic update for the animations
		AnimatorStateInfo currentInfo = animator.GetCurrentAnimatorStateInfo(0);

		// When the crash animation is finished, stop it from looping back around
		if( currentInfo.nameHash == stateDead )
		{
			bikeSpeed *= 0.95f;
		}
		
		if( currentInfo.nameHash == stateDrive )
		{

		}
		if( currentInfo.nameHash == statePunch && currentInfo.normalizedTime > 0.5f && animator.GetBool("Punch") )
		{
			animator.SetBool( "Punch", false );
		}
		if( currentInfo.nameHash == stateKick && currentInfo.normalizedTime > 0.5f && animator.GetBool("Kick") )
		{
			animator.SetBool( "Kick", false );
		}

	}
}
