/*
 * Spawns runs of pooled coins down weighted lanes, and lets other code drop a single coin that
 * autocollects toward a transform. Start takes the coin pool and the enemy spawn cursor.
 * Initialize then waits one frame and takes the lane array from a StageManager on this object, or
 * else from a FallDownTrafficController. After that it publishes the static instance and starts
 * the SpawnCoins loop. SpawnCoinAtPosition does nothing until that instance is set.
 */
using System.Collections;
using UnityEngine;

public class CoinSpawner : MonoBehaviour
{
	private EditedObjectPool coinPool;
	private Lane[] Lanes;
	private Transform enemyCarSpawnCursor;
	
	public static CoinSpawner instance;
	public bool spawnCoins = true;
	public float minimumInterval = 3f;
	public float maximumInterval = 5f;
	public int minimumCoinsInLine = 3;
	public int maximumCoinsInLine = 6;
	public float changeLaneFrequency = 0.2f;

	void Start () {
		if (spawnCoins)
		{
			coinPool = GameObject.Find("CoinPool").GetComponent<EditedObjectPool>();
			enemyCarSpawnCursor = DriveOrDie.EnemySpawnCursor;
			
			StartCoroutine(Initialize());
		}
	}
	
	IEnumerator Initialize()
	{
		// Defers the lane lookup by one frame, so it happens after the Start calls of this frame.
		yield return null;
		
		StageManager myStageManager = GetComponent<StageManager>();
		if (myStageManager)
			Lanes = myStageManager.GetLanes();
		
		else
		{
			FallDownTrafficController trafficController = GetComponent<FallDownTrafficController>();
			if (trafficController)
				Lanes = trafficController.Lanes;
			else
				Debug.Log("CoinSpawner is not attached to a Stage Manager or Traffic Controller.");
		}
		
		// The instance is published only when spawnCoins was true at Start, so SpawnCoinAtPosition
		// stays a no-op otherwise.
		instance = this;
		StartCoroutine(SpawnCoins());
	}

	public static void SpawnCoinAtPosition(Vector3 newCoinPosition, Transform collectorTransform)
	{
		if (instance)
		{
			GameObject coinObj = instance.coinPool.Instantiate(newCoinPosition, new Vector3(1,1,1));
			PickupItem coin = coinObj.GetComponent<PickupItem>();
			coin.Autocollect(collectorTransform);
		}
	}
	
	IEnumerator SpawnCoins()
	{
		while (spawnCoins)
		{
			// The float Random.Range includes both ends, so with the defaults the gap between runs
			// is 3 to 5 seconds.
			yield return new WaitForSeconds(Random.Range(minimumInterval, maximumInterval));
		
			// The integer Random.Range excludes its upper bound, so the +1 makes the maximum
			// reachable: with 3 and 6 a run holds 3 to 6 coins.
			int coinCount = Random.Range(minimumCoinsInLine, maximumCoinsInLine+1);	
			int lane = GetRandomLane();
			
			for (int i = 0; i < coinCount; i++)
			{
				// The lane supplies x and y, but z is read from the cursor again for each coin in
				// the run.
				Vector3 newCoinPosition = new Vector3(Lanes[lane].transform.position.x, Lanes[lane].transform.position.y, enemyCarSpawnCursor.position.z);
				coinPool.Instantiate(newCoinPosition, new Vector3(1,1,1));
				yield return new WaitForSeconds(0.25f);
			
				// With changeLaneFrequency 0.2, each placed coin gives a 20% chance that the rest
				// of the run shifts lanes.
				if (Random.Range(0f, 1f) < changeLaneFrequency)
					lane = GetChangedLane(lane);
			}
		}
	}
	
	/// <summary>
	/// Edge lanes always step inward, so 0 goes to 1 and the last lane goes to the one before it.
	/// Inner lanes move by -1, 0 or +1, because Random.Range(-1,2) excludes 2.
	/// </summary>
	int GetChangedLane(int lane)
	{
		if (lane == 0)
			return 1;
		
		else if (lane == Lanes.Length-1)
			return Lanes.Length-2;
		
		else
			return lane + Random.Range(-1,2);
	}
	
	/// <summary>
	/// This is a weighted pick. With weights 1, 2 and 1 the total is 4. A roll of 2.5 is not below
	/// 1, so it drops to 1.5, which is below 2, and lane 1 is returned.
	/// </summary>
	int GetRandomLane()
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
