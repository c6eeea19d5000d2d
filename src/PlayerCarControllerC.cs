/*
 * Drives the player's vehicle. Each Update reads tilt input, accelerates toward maxSpeed (or 1.5
 * times it while boosting), moves the CharacterController, pins the car's height and scores
 * distance. Start only caches references, and nothing moves until StartDriving clears isStarting;
 * once dead is set, Update stops. Boosts charge over time into BoostCount, and StartBoost spends
 * one, sending AddBoost, StartBoost and EndBoost messages to boostDelegates. Collisions cost speed
 * and, unless the car is invincible, health through ApplyDamage; when health reaches zero, Die
 * swaps the controller for a physics box and ends the game.
 */
using System;
using UnityEngine;
using System.Collections;

public class PlayerCarControllerC : MonoBehaviour {
	
	/// <summary>
	/// These objects receive AddBoost, StartBoost and EndBoost through SendMessage, and a missing
	/// receiver does not raise an error.
	/// </summary>
	public GameObject[]			boostDelegates;
	
	public Transform 			shadowTransform;
    public CameraShake          cameraShake;
	
    public float        maxSpeed = 20;
	public float 		forwardAcceleration = 1f;
	public float 		xSpeed = 15.0f;
	
	public int 			handling;
	
	public int			maxHealth;
    private int         _health;
	
	
	/// <summary>
	/// This is the Z position where distance score was last paid.
	/// </summary>
	private float 		lastScoredZ;
	
	
	public bool 		carsExplodeOnContact = false;
	
	public int 			maxBoost = 5;
	public int 			BoostCount = 0;
	public float 		BoostTime = 0.0f;
	
	public float 		damageInvincibilityTime = 2.0f;
	
	private bool 		isInvincible = false;
	
	/// <summary>
	/// Update forces this ground height on the car every frame, and jumps add an arc above it.
	/// </summary>
	private float 		playerForcedY = 0.7f;
	
	public float 		secondsToChargeBoost = 3.0f;
	private float 		boostCharge;
	public int 			boostBonusGold = 10;
	public float 		BoostDuration = 10.0f;
	
	public bool      	canBoost = true;
	
	public float 		currentSpeed = 0.0f;
	
	public bool 		dead = false;
	public bool 		isSlipping = false;
	
	private float 		xMomentum = 0.0f;
	public ParticleEmitter 	smokeParticle;
	
	public event Action<int> HealthChangedEvent;
	
	private bool 		isDamaged = false;
	
	/// <summary>
	/// Setting a value different from the current one raises HealthChangedEvent with the new value;
	/// setting the same value raises nothing.
	/// </summary>
	public int Health {
	    get { return _health; }
	    set {
	        if ( value != _health ) {
	            _health = value;
	            if ( HealthChangedEvent != null )
	                HealthChangedEvent.Invoke( value );
	        }
	    }
	}
	
	public bool 			boostNextFrame = false;
	
	public bool 			isBoosting = false;
	public EditedObjectPool	BonusPopupPool;
	public ParticleEmitter 	boostParticleEmitter;
	public ParticleEmitter 	transformSmokeEmitter;
	public Renderer 		boostTrail;
	public GameObject 		lightningBolt;
	public GameObject 		boostGUI;
	
	public GameObject 			carShadow;
	public TimeController   	timeController;
	
	public AudioSource		oilAudio;
	
	public GameObject 			explosionPrefab;
	public ParticleEmitter 		sparkEmitter;
	
	/// <summary>
	/// Adds coins to the game controller's total and shows a "+N" popup from BonusPopupPool,
	/// positioned on the GUI camera over this car.
	/// </summary>
	public void GiveGold(int coins)
	{
		gameController.goldPickedUp += coins;
		BonusPopupController bonusPop = BonusPopupPool.Instantiate().GetComponent<BonusPopupController>();
		bonusPop.targetObject = gameObject;	
		bonusPop.SetText("+"+coins.ToString());
		bonusPop.guiCamera = gameController.guiCamera;
		bonusPop.PositionOnGUI();
		
	}
	
	public void MakeInvincible()
	{
		isInvincible = true;
	}
	
	private CharacterController controller;
	
	private bool isStarting = false;
	
	private Transform myTransform;
	private DODGameController gameController;
	
	public Transform 			coinMagnet;
	public bool 				controlsDisabled = false;
	
	public void DisableControls()
	{
		controlsDisabled = true;
	}

	    private bool isInAir = false;

    private float airTime = 0.0f;

    private Animator animator;

    /// <summary>
    /// Starts the airborne arc that Update handles; the trick flag is set only if RegisterAnimator
    /// has supplied an animator.
    /// </summary>
    public void Jump()
	{
		isInAir = true;
        if( animator != null )
            animator.SetBool("RampTrick", true );
	}
	
	/// <summary>
	/// For example, TopSpeed 4, Acceleration 3, Handling 2 and engine strength 5 give maxSpeed
	/// 50+20.2+5=75.2, forwardAcceleration 10+15+5=30 and handling 28+12+5=45.
	/// </summary>
	public void SetupFromPlayerCarStats( PlayerCarStats stats )
	{
		int engineStrength = DriveOrDie.CurrentEngineStrength;
			
		maxSpeed = (50.0f) + ( (5.05f * stats.TopSpeed) + engineStrength );
		
		forwardAcceleration = 10.0f + ( 5.0f * (float)stats.Acceleration) + engineStrength;
		
		handling = 28 + (6 * stats.Handling) + engineStrength;
		Health = maxHealth = 3;
		
		shadowTransform.localScale = new Vector3(stats.PropScaleFactor, stats.PropScaleFactor,stats.PropScaleFactor);
	}
	
	/// <summary>
	/// Grants one boost without checking maxBoost; Update calls it only while BoostCount is below
	/// maxBoost.
	/// </summary>
	void AddBoostNewSystem()
	{
		BoostCount++;
		foreach (GameObject boostDelegate in boostDelegates)
		{
			boostDelegate.SendMessage("AddBoost",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void Start () {		
		myTransform = transform;
		DriveOrDie.PlayerTransform = myTransform;
		dead = false;
		
		gameController = FindObjectOfType(typeof(DODGameController)) as DODGameController;
		controller = this.GetComponent<CharacterController>();
		isDamaged = false;
		
		isStarting = true;
	}
	
	/// <summary>
	/// Moves the score baseline to the current Z, so distance covered before driving is not scored.
	/// </summary>
	public void StartDriving()
	{
		isStarting = false;
		lastScoredZ = myTransform.position.z;
	}
	
	/// <summary>
	/// The coroutine decides whether a boost is actually spent, but ShowSmashCars is called on
	/// every request that canBoost allows.
	/// </summary>
	public void StartBoost()
	{
		if (canBoost)
		{
			StartCoroutine(StartBoostThread());
			gameController.ShowSmashCars();
		}
	}
	
	/// <summary>
	/// Spends a boost only if one is available and none is running, then notifies delegates and
	/// waits before sending EndBoost; Update clears isBoosting and invincibility.
	/// </summary>
	public IEnumerator StartBoostThread()
	{
		if (BoostCount >= 1 && isBoosting == false)
		{	
			BoostCount--;
			isInvincible = true;
			foreach (GameObject boostDelegate in boostDelegates)
			{
				boostDelegate.SendMessage("StartBoost",SendMessageOptions.DontRequireReceiver);
			}
			isBoosting = true;
			BoostTime = BoostDuration;
			
			if (boostGUI)
				boostGUI.animation.Play();
			
			if (transformSmokeEmitter)
				transformSmokeEmitter.emit = false;
			
			boostTrail.enabled = true;
			// BoostTime is read once here while Update counts it down, so with the default 10
			// seconds this wait lasts 9.5 seconds.
			yield return new WaitForSeconds(BoostTime - 0.5f);
			
			foreach (GameObject boostDelegate in boostDelegates)
			{
				boostDelegate.SendMessage("EndBoost",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
		
	
	
	public void Update () {
		
		if(dead || isStarting) {
			return;
		}
		
		if (Input.GetKeyDown("p"))
		{
			gameController.PauseGame();
		}
		// Charge grows only while not boosting and while BoostCount is below maxBoost, because
		// short-circuiting skips the += when either check fails. With the default 3 seconds, a
		// boost is granted every 3 seconds of eligible play.
		if (!isBoosting && BoostCount < maxBoost && (boostCharge += Time.deltaTime) >= secondsToChargeBoost) { boostCharge = 0; AddBoostNewSystem(); }
		
		//horizontal
		float dx = 0f;
		float finalSpeed = 1f;
		float tilt = 0; //display effect
		
		// tilt keeps the raw input for the visual yaw even when slipping changes dx.
		tilt = dx = GetXInput(); 
		
		
		// Input is blended into a slowly changing momentum. With handling 45 the blend factor is
		// about 0.0064 per frame, and dx becomes 80% of the input plus 1.5 times the momentum.
		if (isSlipping) {

			
			float momentumStr = handling/7000.0f;
			xMomentum = xMomentum * (1.0f - momentumStr) + dx * momentumStr;
			dx = dx  * 0.8f;
			dx += xMomentum  * 1.5f;
		}
		
		
		smokeParticle.worldVelocity = new Vector3(0, 0,currentSpeed);
		
		//speed
		
		finalSpeed = 1.0f;
		
		
		// A gap of 3.7 truncates to 3 and pays 9 points, and the baseline jumps to the current Z,
		// so the 0.7 remainder is dropped.
		int diff = (int)(myTransform.position.z - lastScoredZ);

		if (diff > 2) {
			GlobalScore.AddPoints( diff * 3);
			lastScoredZ = myTransform.position.z;
		}
		
		
		if (currentSpeed < maxSpeed * finalSpeed) {
			currentSpeed += forwardAcceleration * Time.deltaTime;
		
		}
		
		if (isBoosting)
		{
			// While the boost has more than one second left the cap is 1.5 times maxSpeed; in the
			// final second the car brakes back toward maxSpeed.
			if (BoostTime > 1)
			{
				if (currentSpeed < maxSpeed * finalSpeed * 1.5)
					currentSpeed += forwardAcceleration * Time.deltaTime;
			}
			else
			{
				if (currentSpeed > maxSpeed * finalSpeed)
					currentSpeed -= 3 * forwardAcceleration * Time.deltaTime;
		
			}
			BoostTime -= Time.deltaTime;
			
			// The trail narrows with the time left; for example, 0.5 seconds left gives widths
			// 1.25 and 2.5.
			if (BoostTime < 1)
			{
				((TrailRenderer)boostTrail.GetComponent(typeof(TrailRenderer))).startWidth = BoostTime * 2.5f;
				((TrailRenderer)boostTrail.GetComponent(typeof(TrailRenderer))).endWidth = BoostTime * 5.0f;

			}
			// Ending the boost restores the full trail widths so the next boost starts wide.
			if (BoostTime < 0.1f)
			{
				BoostTime = 0.0f;
				isBoosting = false;
				isInvincible = false;
				boostTrail.enabled = false;
				((TrailRenderer)boostTrail.GetComponent(typeof(TrailRenderer))).startWidth = 2.5f;
				((TrailRenderer)boostTrail.GetComponent(typeof(TrailRenderer))).endWidth = 5.0f;
				
			}
		}
		else
		{
			if (currentSpeed > maxSpeed * finalSpeed)
				currentSpeed -= 3 * forwardAcceleration * Time.deltaTime;
		}
		
		
		//calc y
		
		if (isInAir)
		{
			// Height is overwritten with a sine arc that peaks 5 units up one second in; because
			// airTime grows at half rate, the jump lasts 2 seconds.
			controller.Move(new Vector3(dx,0,currentSpeed)*Time.deltaTime);
			myTransform.position = new Vector3(myTransform.position.x, playerForcedY + 5.0f * Mathf.Sin(airTime * 3.1415f ) ,myTransform.position.z);
			airTime += Time.deltaTime * 0.5f;
			if (airTime > 1.0f)
			{
				isInAir = false;
				airTime = 0.0f;
			}
		} else {
			// The controller's vertical result is discarded by clamping the height to
			// playerForcedY.
			controller.Move(new Vector3(dx,0,currentSpeed)*Time.deltaTime);
			myTransform.position = new Vector3(myTransform.position.x, playerForcedY , myTransform.position.z);
		}
			
		
		// Writes tilt/80 straight into the quaternion's y component, giving a slight yaw that
		// follows steering.
		Quaternion temp = myTransform.rotation;
		temp.y = tilt/(80f);
		myTransform.rotation = temp;
	}
	
	/// <summary>
	/// For example, tilt 0.5 with handling 45, xSpeed 15 and speed 17.5 gives 0.5*0.75*15*0.5≈2.81.
	/// Speeds below 35 fade the input in, and disabled controls force 0.
	/// </summary>
	private float GetXInput() {

		float horizontal = Input.acceleration.x * (0.6f + handling/300f) * xSpeed;
		if(currentSpeed < 35) {
			horizontal *= currentSpeed / 35;
		}
		
		if (controlsDisabled) {
			horizontal = 0.0f;
		}
		
		return horizontal;
	}
	
	
	/// <summary>
	/// Runs once, because moving the object to layer 2 marks it as already blown up. A loud
	/// explosion kicks the car up and forward at a randomized point, while a quiet one pushes it
	/// along its last velocity.
	/// </summary>
	public void BlowCarUp(bool quietly = false){
		
		if (this.gameObject.layer != 2)
		{
			this.gameObject.layer = 2;
		
			// The velocity is captured before the CharacterController is removed.
			Vector3 boxVelocity = new Vector3(this.controller.velocity.x, this.controller.velocity.y, this.controller.velocity.z);
			
			
			//apply velocity
			
			Destroy(this.GetComponent<CharacterController>());
			BoxCollider bc = this.gameObject.AddComponent<BoxCollider>();
			bc.size = new Vector3(1.5f,2.1f,5f);
			
			rigidbody.useGravity = true;
			
			
			if (!quietly)
			{
				Instantiate(explosionPrefab, (myTransform.position + new Vector3(0,1.0f,1.5f)), Quaternion.identity);
				var randomHover = UnityEngine.Random.Range(0.3f,1.2f);
				rigidbody.AddForceAtPosition(Vector3.up * (160.0f + 60.0f) + Vector3.forward * 180.0f, myTransform.position + new Vector3(0,0f + randomHover, -7f + randomHover), ForceMode.Impulse);
			}
			else
			{
				rigidbody.AddForceAtPosition(boxVelocity.normalized*145, transform.position, ForceMode.Impulse);
			}
		}
	}
	
	
	/// <summary>
	/// Handles contacts made during Move. Layer 11 is ignored, layer 2 bodies are shoved aside, and
	/// any other contact costs speed and, unless the car is invincible, causes damage.
	/// </summary>
	public void OnControllerColliderHit(ControllerColliderHit hit) {
	
		if(dead) { return; }
		
		Rigidbody rigid = hit.collider.attachedRigidbody;
		
		if(hit.collider.gameObject.layer == 11) {
			//you struck the stars
			return;
		}
		
		else if(hit.collider.gameObject.layer == 2) {
			//you struck something standable
			Vector3 pushAwayDirection = new Vector3(hit.moveDirection.x, 0.0f, hit.moveDirection.z);
			rigid.AddForceAtPosition(pushAwayDirection * (currentSpeed / 1.3f), myTransform.position, ForceMode.Impulse);
			QF_GlobalSound.Play(SoundLibrary.Effect_Rubber,QF_GlobalSound.PlayMode.DontPlay);
			
			
			// Speed loss from layer 2 contacts stops at 20.
			if (currentSpeed > 20)
				currentSpeed -= 1;
			
			return;
		}
		
		
		else {
			
			if (currentSpeed > 2)
				currentSpeed -= 1;
			
			
			if (isInvincible)
			{
				// While the car is invincible, bodies on layer 12 are knocked up and forward
				// instead of hurting it.
				if (rigid && rigid.gameObject.layer == 12) {
					rigid.AddForceAtPosition(Vector3.up * 15.0f  + Vector3.forward*15.0f, myTransform.position, ForceMode.Impulse);
				}
			}
			else
			{
				// This value sets only the shake; ApplyDamage always removes 1 health. At speed 60
				// with 1/60-second frames it is 0.75, giving a shake of 0.125, capped at 4.
				float damageAmount = Time.deltaTime*((currentSpeed/3.0f) + 25.0f); 
				QF_GlobalSound.Play(SoundLibrary.Effect_CarCollide,QF_GlobalSound.PlayMode.DontPlay);
				
				float ShakeWeight = damageAmount/6.0f;
				if (ShakeWeight > 4)
				{
					ShakeWeight = 4;
				}
				if (rigid) {
					Vector3 pushAwayDirection = new Vector3(hit.moveDirection.x, 0.0f, hit.moveDirection.z);
					rigid.AddForceAtPosition(pushAwayDirection * (currentSpeed / 3.0f), myTransform.position, ForceMode.Impulse);
				}
				cameraShake.Shake(ShakeWeight,0.3f);
				
				// Aims the spark emitter at the struck object, then tilts it 90 degrees about X.
				sparkEmitter.transform.LookAt(hit.collider.transform);	
				sparkEmitter.transform.Rotate(90,0,0);
				
				sparkEmitter.Emit();
				
				
				ApplyDamage(damageAmount);
				
				// Smoke starts once, the first time health drops to 1 or less.
				if(Health <= 1 && !isDamaged ) {
					isDamaged = true;
					smokeParticle.emit = true;
				}
			}
		}
		
		

		// The dead check keeps Die from running again after ApplyDamage has already called it.
		if(Health == 0 && !dead)
		{
			dead = true;
			Die();
		}
			
	}
	
	/// <summary>
	/// Ends the game without an explosion or any physics change.
	/// </summary>
	public void OutOfGas()
	{
		dead = true;
		audio.Stop();
		gameController.GameOver(false);
	}
	
	public void Die(){
		
		//make the shadow go away.
		if (carShadow)
		{
			carShadow.SetActive(false);
		}
		
		smokeParticle.worldVelocity = new Vector3(0,0,0);
		dead = true;
		
		BlowCarUp();
		currentSpeed = 140;
		
		audio.Stop();
		gameController.GameOver(false);
	}
	
	/// <summary>
	/// Called by FallOffCliffOnEnter: no explosion prefab, and game over is reported one second
	/// later through GameOverDelayed.
	/// </summary>
	public void DieSoftly()
	{
		if (carShadow)
		{
			carShadow.SetActive(false);
		}
		dead = true;
		BlowCarUp(true);
		audio.Stop();
		
		//last hurrah
		StartCoroutine(GameOverDelayed(1.0f));
		
	}
	
	IEnumerator GameOverDelayed(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		gameController.GameOver(false);
	}
	
	/// <summary>
	/// PunchedByEnemy uses the animator without a null check, so registration must come first.
	/// </summary>
	void RegisterAnimator( Animator nAnimator ) {
		
		animator = nAnimator;
	}
	
	void PunchedByEnemy() {
		
		QF_GlobalSound.Play(SoundLibrary.Player_Hit);
		
		animator.SetBool("Hit", true );
		
		ApplyDamage(1.0f);
	}
	
	/// <summary>
	/// When health falls to 0 or below the car dies; otherwise it gets damageInvincibilityTime
	/// seconds of immunity.
	/// </summary>
	public void ApplyDamage( float damagef = 1.0f ) {
		if(isInvincible) {
			return;
		}
		int damage = 1;
		
		Health -= damage;
		
		if (Health < 0.01)
		{
			dead = true;
			Die();
		}
		else
		{
			StartCoroutine(TemporaryInvincibility());
		}
		
		
	}
	
	IEnumerator TemporaryInvincibility() {
		isInvincible = true;
		yield return new WaitForSeconds(damageInvincibilityTime);
		// Invincibility stays on only if a boost is still running.
		isInvincible = isBoosting;
	}
	
	/// <summary>
	/// The total is clamped to maxBoost, so 4 plus 3 with maxBoost 5 gives 5; the particle burst
	/// plays even when the count is already full.
	/// </summary>
	public void addBoost(int boostAmount)
	{
		boostParticleEmitter.Emit();
		
		if (BoostCount + boostAmount > maxBoost)
		{
			BoostCount = maxBoost;
		}
		else
		{
			BoostCount += boostAmount;
		}
	}

}
