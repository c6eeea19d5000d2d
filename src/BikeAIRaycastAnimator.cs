using UnityEngine;
using System.Collections;

/// <summary>
/// Enemy biker that trails the player, moves to one side to punch or kick, and takes damage from
/// player weapons.
/// </summary>
public class BikeAIRaycastAnimator : MonoBehaviour {
	
 	// Controllable properties.
	public int health = 4;
	protected Animator animator;
	
	// State Hashes
	private int stateDrive;	
	private int statePunch;	
	private int stateKick;
	private int stateDead;	
	private int stateHit;
	
	// Track the player
	private Transform enemyTarget;
	
	// Animation Stuff
	public Transform myTransform;
	public Vector3 myLocalPosition;
	public Vector3 myEuler;
	public UIProgressBar healthBar; 			// The health of this bellybelly.
	
	//For the Bike AI
	private Vector3 offsetFromTarget;			//This is the offset between the player and the AI
	private PlayerCarControllerC enemyTargetCar;		//used to get how fast the player is going
	private  bool leftBlocked;						//raycast collision detection results
	private  bool rightBlocked;						//raycast collision detection results
	private bool forwardBlocked;					//raycast collision detection results
	private BikeAIState bikeState;					//the current state of the AI
	private float bikeSpeed;						//Actual Speed at which the AI bike and animation is going
	private Vector3 myLockedPosition;				//Keeps me along a civilian lane for the animation
	private GameObject loadBearer;					//When enabled, this script sets the parent to null, so we need to let the load bearer kill me when everything is done
	
	private float maxHealth;						//used for updating the health bar

	public void SetLoadBearer(GameObject loadBear)
	{
		this.loadBearer = loadBear;
	}
	// If Animator triggered Attack animation has performed its second punch's contact point, perform the raycast
	void Attack()
	{
		// Punches when the player is on its left, and kicks otherwise.
		if(enemyTarget.transform.position.x < myTransform.position.x)
		{
			animator.SetBool ("Punch", true);
			QF_GlobalSound.Play( SoundLibrary.Attack_Punch );
			StartCoroutine(RaycastAttack(true, 0.25f));
		}
		else
		{
			animator.SetBool ("Kick", true);
			QF_GlobalSound.Play( SoundLibrary.Attack_Kick );
			StartCoroutine(RaycastAttack(false, 0.25f));
		}
	}
	
	IEnumerator RaycastAttack(bool left, float waitTime)
	{
		// The delay lines the hit test up with the contact frame of the animation.
		yield return new WaitForSeconds(waitTime); // Modify to change when in animation the raycast fires
		RaycastHit hit;
		if(left)
		{
		    if (Physics.Raycast(myTransform.position, Vector3.left, out hit, 2f)) {
				// Only objects on layer 8 receive PunchedByEnemy.
				if(hit.collider.gameObject.layer == 8)
			        hit.collider.gameObject.SendMessage( "PunchedByEnemy");
			}
		}
		else
		{
		    if (Physics.Raycast(myTransform.position, Vector3.right, out hit, 2f)) {
				if(hit.collider.gameObject.layer == 8)
			        hit.collider.gameObject.SendMessage( "PunchedByEnemy");
			}
		}
	}
	
	void LateUpdate()
	{
		// A raycast block on one side freezes sideways movement toward that side, while forward
		// travel still goes on.
		Vector3 targetTransformPosition = enemyTarget.position + offsetFromTarget;		//Position that is desired for the AI

	  	myTransform.position += new Vector3(0f, 0f, bikeSpeed * Time.deltaTime);		//The speed at which the AI bike should travel


		// Resets the local position every frame, which cancels the motion added above unless this
		// object and myTransform are different transforms.
		transform.localPosition = myLockedPosition;										//make sure the z position is locked at 0f so that the script works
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
		myTransform.position = Vector3.MoveTowards(myTransform.position, targetTransformPosition, speedModifier * Time.deltaTime);
	}
	
	IEnumerator AnimateGamePlay()
	{
		float offsetX = 0f;																//Used to make the AI more random
		float offsetZ = 0f;

		while(true)																		//manages the AI behaviours
		{
			// Matches the player's speed within ±1 so it does not steadily fall behind or pull
			// ahead.
			bikeSpeed = enemyTargetCar.currentSpeed + Random.Range(-1.0f, 1.0f);		//sets the speed of the AI and the speed of the animation

			PerformCollisionRaycasts();													//checks if anything is infront, left or right of the AI

			switch(bikeState)															// follwo a state-machine structure
			{
				case BikeAIState.Following:
					 offsetX = Random.Range(-0.3f, 0.3f);					//AI will randomly walk around the player
					 offsetZ = Random.Range(-0.3f, 0.3f);
					
					 offsetFromTarget = new Vector3(offsetX , 0 ,-4 + (offsetZ));
					
					// A coin flip decides which free side wins. The side checked second takes
					// priority when both sides are open.
					if(Random.Range(0,2) == 0)
					{	
						if(!leftBlocked)
						{	bikeState = BikeAIState.MovingLeft;	}
						if(!rightBlocked)
						{	bikeState = BikeAIState.MovingRight;	}
					}
					else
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
					
					 offsetFromTarget = new Vector3( -2f + (offsetX),  0 , -4f + (offsetZ));
			
					if(!forwardBlocked)
					{	bikeState = BikeAIState.EnterAttack; }
					else
					{	bikeState = BikeAIState.Following;	}
					break;
				case BikeAIState.MovingRight:
					
					// change the AI's offset
					 offsetX = Random.Range(-0.3f, 0.3f);					//random movement
					 offsetZ = Random.Range(-0.3f, 0.3f);
					
					 offsetFromTarget = new Vector3( 2f + (offsetX),  0 , -4f + (offsetZ));
					if(!forwardBlocked)
					{ bikeState = BikeAIState.EnterAttack;}
					else
					{ bikeState = BikeAIState.Following;}
					break;
				case BikeAIState.EnterAttack:

					// Closes the 4-unit gap behind the player to get into attack range. ExitAttack
					// undoes this.
					offsetFromTarget = offsetFromTarget + new Vector3(0,0,4);					//go ahead to attack
					
					bikeState = BikeAIState.PerformAttack; 
					break;
				case BikeAIState.PerformAttack:
					
					Attack();																	//attack to the left or right
					
					bikeState = BikeAIState.ExitAttack;
					break;
				case BikeAIState.ExitAttack:
					
					offsetFromTarget = offsetFromTarget + new Vector3(0,0,-4);					//get out of attack

					bikeState = BikeAIState.Following;
					break;
			}
			
			yield return new WaitForSeconds(1f);											//delay between behaviours
		}
	}
	
	void OnCollisionEnter(Collision collision) 
	{
		if(collision.gameObject.layer == 15) 	//  Player Weapons layer
		{
			ApplyDamage(DriveOrDie.CurrentWeaponStrength);
		}
		else if (collision.gameObject.layer == 8 || collision.gameObject.layer == 11)
		{
			//can't hurt team or Civilian enemies
		}
		else
		{
			ApplyDamage(1);
		}
	}
	
	void ApplyDamage(int damage = 1)
	{
		// A dead bike takes no more hits.
		if(health < 1) return;
		QF_GlobalSound.Play( SoundLibrary.Enemy_Hit );
		health -= damage;
		// The bar shows the fraction left. For example, with max 4 and 3 health left it reads
		// 0.75.
		healthBar.Value = (float)health / maxHealth;
		if(health < 1)
		{
			
			Die();
		}
		else
		{
			animator.SetBool ("Hit", true);
		}
	}
	
	void Die()
	{
		// Ends the AI and any pending attack.
		StopAllCoroutines();
		animator.SetBool ("Killed", true);

		StartCoroutine(RemoveSelf());
	}
	IEnumerator RemoveSelf()
	{
		yield return new WaitForSeconds(2.5f);

		// Unparents before destroying the load bearer so that this object does not go with it. It
		// is then only deactivated, not destroyed.
		transform.parent = null;													//remove it from player as a child

		Object.Destroy( loadBearer );
		gameObject.SetActive( false );
		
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
			ApplyDamage(DriveOrDie.CurrentWeaponStrength);
		}
	}

	
	void OnEnable()
	{
		// Captured on every enable, so a reused object locks to where it was when enabled.
		myLockedPosition = transform.localPosition;	 //make sure the Z position is locked at 0f
		
		//Used to access the animator states and to manage the aimator
		animator = GetComponent<Animator>();

		enemyTarget = DriveOrDie.PlayerTransform;
		enemyTargetCar = enemyTarget.GetComponent<PlayerCarControllerC>();
		
		stateDrive = Animator.StringToHash("Base.DriveLoop");
		statePunch = Animator.StringToHash("Base.Kick1");
		stateKick = Animator.StringToHash("Base.Kick2");
		stateHit = Animator.StringToHash("Base.Hit");
		stateDead = Animator.StringToHash("Base.Crash");

		animator.SetFloat( "Speed", 1f );

		myTransform.position = enemyTarget.position + new Vector3(2,0,-15);

		healthBar.Value = 1.0f;
		// The starting health in the inspector becomes the maximum that the bar divides by.
		maxHealth = health;
		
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
			// Clears Killed just after the crash starts, so the animator does not loop back into
			// it. The speed decays by 5% each frame.
			if( currentInfo.normalizedTime > 0.02f && animator.GetBool( "Killed" ) )
			{
				animator.SetBool( "Killed", false );
			}
			bikeSpeed *= 0.95f;
		}
		
		if( currentInfo.nameHash == stateDrive )
		{

		}
		// The trigger is cleared halfway through the clip so the attack does not repeat.
		if( currentInfo.nameHash == statePunch && currentInfo.normalizedTime > 0.5f && animator.GetBool("Punch") )
		{
			animator.SetBool( "Punch", false );
		}
		if( currentInfo.nameHash == stateKick && currentInfo.normalizedTime > 0.5f && animator.GetBool("Kick") )
		{
			animator.SetBool( "Kick", false );
		}
		if( currentInfo.nameHash == stateHit && currentInfo.normalizedTime > 0.02f && animator.GetBool("Hit") )
		{
			animator.SetBool( "Hit", false );
		}
	}
}
