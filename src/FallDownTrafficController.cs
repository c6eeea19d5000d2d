using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns and moves lane traffic, shows a countdown warning before each car, and destroys the
/// stage's load bearer once its timer runs out and the road is empty.
/// </summary>
public class FallDownTrafficController : MonoBehaviour
{
	bool carsChangeLanes;
	
	public bool takeLanesFromSceneDefinition;
	public bool forceOncoming;
	
	StageManager myStageManager;
	EditedObjectPool CarPool;
	Camera CameraReference;
	public Lane[] Lanes;
	
	public bool spawnCarsBasedOnRuleStrings;
	public string[] spawnRules;
	int spawnRuleIndex;
	
	public GameObject WarningPrefab;
	GameObject[] warningInstances;
	
	Transform enemyCarSpawnCursor;
	TrafficCar[] CarReferences;
	
	public float selfDestructTime = 10f;
	public bool doesSelfDestruct = true;
	public float spawnIntervalMinimum = 2f;
	public float spawnIntervalMaximum = 4f;
	public float spawnChanceToDouble = 0.3f;
	public bool spawningCars = true;
	public bool takeSettingsFromStageManager = true;
	public float changeLaneInterval = 5;
	float carAcceleration = 25f;
	bool carLogicActive = true;
	float warningTime = 1;
	
	void OnEnable ()
	{
		StartCoroutine(Initialize());
	}
	
	void SetupDifficulty (int difficulty)
	{
		// Set up the spawn time random difference
		if (difficulty < 10) {
			// Below difficulty 10 the intervals shrink per level; at difficulty 5 the range is
			// 1.05 to 1.2 seconds.
			spawnIntervalMinimum = 1.7f-(difficulty*.13f);
			spawnIntervalMaximum = 2.1f-(difficulty*.18f);
		}
		else {
			spawnIntervalMinimum = .2f;
			spawnIntervalMaximum = .4f;
		}
			

		// Set up the amount of warning for the traffic spawn
		if (difficulty < 4) {
			// Higher difficulty means shorter warnings and more full-road waves.
			warningTime = 1;
			spawnChanceToDouble = 0.13f;
		}
			
		else if (difficulty < 10) {
			warningTime = 0.8f;
			spawnChanceToDouble = 0.24f;
		}			
			
		else {
			warningTime = 0.6f;
			spawnChanceToDouble = 0.35f;
		}

		
		
		//convert the selfDestructTime from how many seconds it takes to go 50m, to how many seconds it's going to take to cover that same distance given the max speed of the car
		PlayerCarControllerC playerCarControllerC = DriveOrDie.PlayerTransform.GetComponent<PlayerCarControllerC>();
		// Turns a time at 50 per second into a time at the player's max speed; 20 s at max speed
		// 100 gives 10 s.
		float meaningfulSelfDestructDistance = 50f*selfDestructTime;
		selfDestructTime = meaningfulSelfDestructDistance/playerCarControllerC.maxSpeed;
	}
	
	IEnumerator Initialize() 
	{
		// Waits a frame so the StageManager and pool exist before they are read.
		yield return null;

		// Requires a scene object named "-CarPool" with an EditedObjectPool; cars are only tracked
		// if they already exist in the pool at this point.
		CarPool = GameObject.Find("-CarPool").GetComponent<EditedObjectPool>();
		CameraReference = Camera.main;
		enemyCarSpawnCursor = DriveOrDie.EnemySpawnCursor;
		myStageManager = GetComponent<StageManager>();

		if (takeSettingsFromStageManager) {
			// The stage length becomes the self-destruct time before SetupDifficulty rescales it,
			// so this order matters.
			selfDestructTime = myStageManager.GetLengthOfTime();
			SetupDifficulty( myStageManager.GetDifficulty() );
		}

		if (takeLanesFromSceneDefinition) 
			Lanes = myStageManager.GetLanes();
		
		// Spawn the warnings
		warningInstances = new GameObject[Lanes.Length];
		for (int i = 0; i < Lanes.Length; i++) {
			// One warning per lane, reused for every car spawned in that lane.
			warningInstances[i] = Instantiate(WarningPrefab) as GameObject;
			warningInstances[i].SetActive(false);
		}
		
		// Assign goal speeds based off of lane direction
		foreach (Lane lane in Lanes)
		{
			// Direction 0 lanes drive slowly the same way; direction 1 or forced oncoming lanes
			// get negative speeds.
			if (lane.direction == 0 && !forceOncoming)
				lane.goalSpeed = Random.Range(3f, 13f);
			else if (lane.direction == 1 || forceOncoming)
				lane.goalSpeed = Random.Range(-30f, -43f);
		}
		
		// Convert the pooled cars into an array to make them easier to reference
		CarReferences = new TrafficCar[CarPool.instances.Count];
		for (int i = 0; i < CarPool.instances.Count; i++)
			CarReferences[i] = CarPool.instances[i].GetComponent<TrafficCar>();

		carLogicActive = true;
		
		if (carsChangeLanes)
			StartCoroutine(RandomlyChangeLanes());
		if (spawningCars)
			StartCoroutine(RandomlySpawnCars());
		
		if (spawnCarsBasedOnRuleStrings && spawnRules.Length < 1)
			Debug.Log("ERROR: No Spawn Rules set up, but spawnCarsBasedOnRuleStrings is checked!");
		
		StartCoroutine(UpdateLogic());
	}
	
	IEnumerator RandomlySpawnCars()
	{
		while (spawningCars)
		{
			yield return new WaitForSeconds(Random.Range(spawnIntervalMinimum, spawnIntervalMaximum));
			
			// For spawning based off rule strings
			if (spawnCarsBasedOnRuleStrings)
			{
				for (int i = 0; i < Lanes.Length; i++) {
					// Each rule string holds one character per lane, '1' meaning spawn; strings
					// must be at least as long as Lanes. Rules cycle back to the first.
					if (spawnRules[spawnRuleIndex][i] == '1')
						StartCoroutine(SpawnCarAfterWarning(i));
				}

				if (spawnRuleIndex < spawnRules.Length-1)
					spawnRuleIndex++;
				else
					spawnRuleIndex = 0;
			}
			
			// For spawning based off random
			else
			{				
				bool fillCars = Random.Range(0f, 1f) < spawnChanceToDouble; // Should we turn this into a full-lane situation?
			
				if (fillCars)
				{
					// Set fillers
					bool[] laneFilled = new bool[Lanes.Length];
					for (int i = 0; i < Lanes.Length; i++) {
						laneFilled[i] = true;
					}

					// Clear a few lanes
					int lanesToClear = Random.Range(1, Mathf.FloorToInt(Lanes.Length/2)+1);
					for (int i = 0; i < lanesToClear; i++) {
						laneFilled[GetRandomLane()] = false;
					}
					
					// Fill in the filled lanes
					for (int i = 0; i < Lanes.Length; i++) {
						if (laneFilled[i]) {
							StartCoroutine(SpawnCarAfterWarning(i));
						}
					}
				}
				else
					StartCoroutine(SpawnCarAfterWarning());
			}
		}
	}

	IEnumerator SpawnCarAfterWarning()
	{
		int lane = GetRandomLane();
		
		// Generate a new position for the world space and convert it to screen space
		Vector3 warningPosition = new Vector3(Lanes[lane].transform.position.x, Lanes[lane].transform.position.y, enemyCarSpawnCursor.position.z);
		Vector3 origin = CameraReference.WorldToScreenPoint(warningPosition);
		
		// Activate the warning object in this lane
		warningInstances[lane].transform.position = origin;
		warningInstances[lane].SetActive(true);
		PieChartProgress pieChart = warningInstances[lane].GetComponent<PieChartProgress>();
		pieChart.UpdateGraphics();
		
		MeshRenderer pieRenderer = warningInstances[lane].GetComponent<MeshRenderer>();
		
		float warnLength = warningTime;
		if (Lanes[lane].direction == 1 || forceOncoming)
			warnLength /= 2;

		float t = warnLength;
		while (t > 0f) {
			if (t > 0f) {
				warningInstances[lane].transform.position = new Vector3(Lanes[lane].transform.position.x, Lanes[lane].transform.position.y+1.5f, enemyCarSpawnCursor.position.z-32f);
	
				// Update progress bar amount and display based on the time left in the warning
				pieChart.Value = t/warningTime;
				// Colour fades from green to red as the countdown runs down.
				pieRenderer.material.color = new Color(1f-(t/warningTime), (t/warningTime), 0);
				
				pieChart.UpdateGraphics();
			}
			yield return null;
			t -= Time.deltaTime;
		}
		
		warningInstances[lane].SetActive(false);
		// The car appears only after the warning ends, at the spawn cursor's depth.
		SpawnCar(enemyCarSpawnCursor.position.z, lane);	
	}
	
	IEnumerator SpawnCarAfterWarning(int lane)
	{	
		// Generate a new position for the world space and convert it to screen space
		Vector3 warningPosition = new Vector3(Lanes[lane].transform.position.x, Lanes[lane].transform.position.y, enemyCarSpawnCursor.position.z);
		Vector3 origin = CameraReference.WorldToScreenPoint(warningPosition);
		
		// Activate the warning object in this lane
		warningInstances[lane].transform.position = origin;
		warningInstances[lane].SetActive(true);
		PieChartProgress pieChart = warningInstances[lane].GetComponent<PieChartProgress>();
		pieChart.UpdateGraphics();
		
		MeshRenderer pieRenderer = warningInstances[lane].GetComponent<MeshRenderer>();
		
		float t = warningTime;
		while (t > 0f) {
			if (t > 0f) {
				warningInstances[lane].transform.position = new Vector3(Lanes[lane].transform.position.x, Lanes[lane].transform.position.y+2f, enemyCarSpawnCursor.position.z-32f);
	
				// Update progress bar amount and display based on the time left in the warning
				pieChart.Value = t/warningTime;
				pieRenderer.material.color = new Color(1f-(t/warningTime), (t/warningTime), 0);
				
				pieChart.UpdateGraphics();
			}
			yield return null;
			t -= Time.deltaTime;
		}
		
		warningInstances[lane].SetActive(false);
		SpawnCar(enemyCarSpawnCursor.position.z, lane);
	}
	
	public void BlockLane (int laneIndex, int obstacleZ)
	{
		Lanes[laneIndex].blockedAtZ = obstacleZ;
	}
	
	IEnumerator UpdateLogic()
	{
		while (true)
		{
			if (doesSelfDestruct)
				selfDestructTime -= Time.deltaTime;
			
			int activeCarsCount = 0;
			// Each active live car accelerates toward its lane's goal speed at carAcceleration per
			// second.
			foreach (TrafficCar car in CarReferences)
			{
				if (car.gameObject.activeSelf)
				{
					activeCarsCount++;
					
					if (car.state != CarAction.dead)
					{						
						float goalSpeed = Lanes[car.lane].goalSpeed;
						if (goalSpeed > car.currentSpeed)
							car.currentSpeed += carAcceleration * Time.deltaTime;
						if (goalSpeed < car.currentSpeed)
							car.currentSpeed -= carAcceleration * Time.deltaTime;
						
						car.MoveForward();
					}
				}
			}
			
			// Once time runs out spawning stops; the stage only ends after every car has left.
			if (doesSelfDestruct && selfDestructTime < 0) {
				spawningCars = false;
				if (activeCarsCount <= 0)
					Destroy(myStageManager.loadBearingObject);
			}
			
			yield return null;
		}
	}	
	
	IEnumerator RandomlyChangeLanes()
	{
		while (carLogicActive)
		{
			int index = Random.Range( 0, CarReferences.Length);
			if (CarReferences[index].gameObject.activeSelf)
				ChangeToRandomLane(CarReferences[index]);
			yield return new WaitForSeconds(changeLaneInterval);
		}
	}
	
	public void ChangeToRandomLane (TrafficCar car)
	{
		int randomLaneChange = Random.Range(1, 11);		// 1 - 10
		int currentLaneIndex = car.lane;
		int newLaneIndex;
		
		if (randomLaneChange < 6) // 5 = 50%
			newLaneIndex = currentLaneIndex-1;
		else
			newLaneIndex = currentLaneIndex+1;
		
		if (newLaneIndex > -1 && newLaneIndex < Lanes.Length) { // If the lane isn't outside of the array range
			if (Lanes[newLaneIndex].direction == Lanes[car.lane].direction) //check direction, then continue
				car.ChangeLanes(newLaneIndex, Lanes[newLaneIndex].transform.position.x);
		}
	}
	
	public void SpawnCarAtZ (float zValue)
	{
		SpawnRandomCar(zValue);
	}
	
	
	void SpawnCar (float zValue, int newLane)
	{
		Vector3 newPosition = new Vector3(Lanes[newLane].transform.position.x, 0, zValue);	
		
		GameObject carObj;
		TrafficCar car;
		
		if (forceOncoming) { // If we're forcing the rotation to foil the minimap direction graphics, we'll first rotate them this way. (Might be an unnecessary trick to pull if there's no minimap waiting to get hit)
			carObj = CarPool.Instantiate(newPosition, Quaternion.Euler(0, 180, 0));
			car = carObj.GetComponent<TrafficCar>();
			car.goalRotation = Quaternion.Euler(0, 180, 0);
		}
		else {
			carObj = CarPool.Instantiate(newPosition, Lanes[newLane].transform.rotation);
	
			car = carObj.GetComponent<TrafficCar>();
			car.goalRotation = Lanes[newLane].transform.rotation;
		}
		
		// Pooled cars are reset: state, layer 12, zeroed velocities, and speed set to the lane's
		// goal so they start at cruise.
		car.state = CarAction.cruising;
		car.gameObject.layer = 12;
		car.rigidbody.velocity = new Vector3(0,0,0);
		car.rigidbody.angularVelocity = new Vector3(0,0,0);
		
		car.lane = newLane;
		car.currentSpeed = Lanes[newLane].goalSpeed;
	}
	
	void SpawnRandomCar (float zValue)
	{
		int newLane = GetRandomLane();
		
		SpawnCar(zValue, newLane);
	}
	
	int GetRandomLane ()
	{
		// First, determine total spawn weigh among all lanes
		float totalWeight = 0;
		foreach (Lane lane in Lanes)
			totalWeight += lane.spawnWeight;
					
		// Next, find a random value within that weight
		float randomWeightSelection = Random.Range(0f, totalWeight);
					
		// Finally, find where that random weight fell in
		for (int i = 0; i < Lanes.Length; i++) {
			if (randomWeightSelection < Lanes[i].spawnWeight)
				return i;
			else
				randomWeightSelection -= Lanes[i].spawnWeight;
		}
					
		// Failsafe, just to assure that we always return something but it shouldn't happen
		return 0;
	}
}
