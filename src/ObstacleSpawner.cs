/*
 * Places obstacles on each road chunk passed to Spawn, drawing them from object pools.
 * LoadObstacleThread loads those pools from Resources, one per frame, and reports each to
 * LoadingManager. For each obstacle, Spawn draws a frequency near its configured value and spawns
 * that many, or spawns once with that probability when the value is below one. SpawnObstacle
 * offsets the chunk position by an x and z that depend on the rule. When enablePositionScript is
 * set, a small random state machine in runningObstacleChunk decides which obstacle index may spawn
 * on each chunk under the PositionScript rule.
 */
using UnityEngine;
using System.Collections;
using System;

public class ObstacleSpawner : MonoBehaviour {
	public Vector2 spawnRange = new Vector2(30,30);
	public Obstacle[] obstacles;
	
	public float spawnY;
	public float frequencyVariance = 0.5f;
	
	/// <summary>
	/// Counts Spawn calls and is passed to checkSpawnCancel as zcount.
	/// </summary>
	private int spawnedChunks;
	
	public bool enablePositionScript;
	private int runningObstacleChunk; // the current obstacle chunk -2 = beginning, -1 fill half of lane, 0 left side, 1 right side, 2 middle, 3 none, 4 double bricks 5 whole lane

	private float getPositionScriptX(float z) { // z is the chunk's center z coord
		if (z < 1000) { // chunks 800 - 999, begining fake bricks	
			return 0f;
		}
		else {
			return 0f;
		}
	}

	private float getPositionScriptX(int zcount) { // resets every 3 chunks
		if (zcount < 3) {
			return 0f;
		}
		else {
			return 0f;
		}
	}

	/// <summary>
	/// Advances the state once per chunk; the field starts at 0. The int overload of Random.Range
	/// excludes its upper bound, so i runs from 1 to 100. From 0, i of 1 to 9 jumps to -1, 81 to
	/// 100 steps to 1, and anything else stays at 0. States 1 and 3 move on without a roll, and a
	/// value matching no case stays unchanged.
	/// </summary>
	private void runPositionScript() {
		int i = 0;

		switch(runningObstacleChunk) {
		case -1:
			// i < 30 is 29 of 100 values, and i < 60 a further 30, leaving 41 for state 0.
			i = UnityEngine.Random.Range(1, 101);
			if (i < 30) {
				runningObstacleChunk = 4;
			}
			else if (i < 60) {
				runningObstacleChunk = 5;
			}
			else {
				runningObstacleChunk = 0;
			}
			break;
		case 0:
			i = UnityEngine.Random.Range(1, 101);
			if (i < 10) {
				runningObstacleChunk = -1;
			}
			else if (i > 80) {
				runningObstacleChunk++;
			}
			break;
		case 1:
			runningObstacleChunk++;
			break;
		case 2:
			i = UnityEngine.Random.Range(1, 101);
			if (i < 10) {
				runningObstacleChunk = -1;
			}
			else if (i > 80) {
				runningObstacleChunk++;
			}
			break;
		case 3:
			runningObstacleChunk = 0;
			break;
		case 4:
			i = UnityEngine.Random.Range(1, 101);
			if (i < 50) {
				runningObstacleChunk = -1;
			}
			else {
				runningObstacleChunk = 2;
			}
			break;
		case 5:
			i = UnityEngine.Random.Range(1, 101);
			if (i < 50) {
				runningObstacleChunk = -1;
			}
			else {
				runningObstacleChunk = 0;
			}
			break;	
		}
	}

	/// <summary>
	/// A PositionScript obstacle spawns only when its index in obstacles equals the current state,
	/// so obstacles[0] spawns only in state 0. No index matches state -1.
	/// </summary>
	private bool checkSpawnCancel(int obstacleIndex, int zcount)
	{
		if (runningObstacleChunk == obstacleIndex) {
			return false; // no cancel
		}

		return true; // cancel
	}

	public void Spawn (GameObject chunk) {
		if (enablePositionScript) {
			runPositionScript();
		}

		for (int j = 0; j < obstacles.Length; j++) {
			// With frequency 2 and variance 0.5, freq falls between 1 and 3.
			float freq = UnityEngine.Random.Range(obstacles[j].frequency * (1 - frequencyVariance),obstacles[j].frequency * (1 + frequencyVariance));
			if (this.frequencyVariance == 0){freq = obstacles[j].frequency;}
			
			// Below one, freq acts as a probability: 0.4 spawns once on roughly 40 percent of
			// chunks.
			if (freq < 1) {
				if (UnityEngine.Random.Range(0f, 1f) < freq) {
					this.SpawnObstacle(j, chunk);
				}
			} else {
				// A fractional count rounds up here: freq 2.3 runs k = 0, 1 and 2, spawning three.
				for (int k = 0; k < freq; k++) {
					this.SpawnObstacle(j, chunk);
				}
			}
		}
		
		spawnedChunks++;
	}
		
	void SpawnObstacle(int obstacleIndex, GameObject chunk) {
		Obstacle obstacle = obstacles[obstacleIndex];
		
		float deltaX = 0;
		float deltaZ = 0;
		// A rule with no case here leaves both deltas at zero, placing the obstacle at the chunk's
		// own x and z.
		switch (obstacle.spawnRule) {
		case SpawnRule.RandomPlace:
			// The float overload of Random.Range includes both ends, so each offset lies within
			// plus or minus the spawn range.
			deltaX = UnityEngine.Random.Range (-spawnRange.x, spawnRange.x);
			deltaZ = UnityEngine.Random.Range (-spawnRange.y, spawnRange.y);
			break;
		case SpawnRule.SetXValue:
			deltaX = obstacle.setXValue;
			deltaZ = UnityEngine.Random.Range (-spawnRange.y, spawnRange.y);
			break;

		case SpawnRule.PositionScript:
			if (checkSpawnCancel(obstacleIndex, spawnedChunks)) {
				return;
			}

			// The float overload is chosen because z is a float.
			deltaX = getPositionScriptX(chunk.transform.position.z);
			deltaZ = 0f;
			break;
		}
		

		// Skips spawning while prefabPool has not been filled by LoadObstacleThread.
		if (obstacle.prefabPool) {
			obstacle.prefabPool.Instantiate(
				new Vector3(chunk.transform.position.x + deltaX, spawnY, chunk.transform.position.z + deltaZ)
			);
		}
	}
	
	public void AddLoadObjects() {
		// One loading unit per obstacle, matching the ObjectLoaded(1) reported after each pool
		// loads.
		LoadingManager.AddObject(obstacles.Length);
	}
	
	public IEnumerator LoadObstacleThread() {
		foreach(var obstacle in obstacles) {
			GameObject newPrefabPool = Instantiate(Resources.Load("ObstaclePools/" + obstacle.prefabPoolName)) as GameObject;
			
			// Toggling the new object off and on makes Unity run its OnDisable and then OnEnable
			// again after Instantiate.
			newPrefabPool.SetActive(false);
			newPrefabPool.SetActive(true);
			
			obstacle.prefabPool = newPrefabPool.GetComponent<EditedObjectPool>();
			 
			// Hides every pooled instance so none is visible before it is placed.
			for (int i = 0; i < obstacle.prefabPool.instances.Count; i++) {
	            obstacle.prefabPool.instances[i].SetActive(false);
			}
				
			LoadingManager.ObjectLoaded(1);
			// Yielding here spreads the loading over frames, one pool per frame.
			yield return null;
		}
	}
}
