using UnityEngine;
using System.Collections;

/// <summary>
/// Places warning signs in every lane but one, then shows the ramp and chevrons in the chosen lane
/// and rewards or damages the player when they reach it.
/// </summary>
public class RampStageController : MonoBehaviour
{
	public GameObject RampGraphics;
	public Transform goodLaneTransform;
	public GameObject WarningPrefab;
	public GameObject AdvicePrefab;
	public GameObject loadBearer;
	
	private Transform SpawnCursor;
	private AudioSource gameMusic;

	private Lane[] Lanes;

	/// <summary>
	/// Lanes come from the StageManager on the same object, so PassData must have run before this
	/// Start.
	/// </summary>
	void Start()
	{
		var manager = GetComponent<StageManager>();
		Lanes = manager.GetLanes();
		
		SpawnCursor = DriveOrDie.EnemySpawnCursor;

		StartCoroutine(RampLogic());
	}

	IEnumerator RampLogic()
	{
		// We want to wait one frame so the roadchunks can set up their data
		yield return null;

		// Looked up only after the one-frame wait; the music pitch is slowed on a successful jump
		// and restored in ReturnCamera.
		gameMusic = GameObject.Find("MusicPlayer").GetComponent<AudioSource>();

		var rampLane = GetRandomLane();

		GameObject[] laneObjects = new GameObject[Lanes.Length];
		
		//Spawn the sign in each lane; a ramp in one sign, warnings in the others
		for(int a = 0; a < Lanes.Length; a++)
		{
			if(a != rampLane)
				laneObjects[a] = Instantiate(WarningPrefab) as GameObject;
			else
				laneObjects[a] = Instantiate(AdvicePrefab) as GameObject;
		}

		//Move the signs as they warp by the player
		float t = 1.4f;
		// The signs are re-pinned every frame for about 1.4 seconds of scaled time, always 32
		// units behind the spawn cursor, so they travel with it instead of staying on the road.
		while(t > 0)
		{
			for(int a = 0; a < Lanes.Length; a++)
			{
				laneObjects[a].transform.position = new Vector3(
					Lanes[a].transform.position.x,
					Lanes[a].transform.position.y + 1.0f,
					SpawnCursor.position.z - 32f
				);
			}
			yield return null;
			// The clock is decremented after the yield, so the loop always runs at least once even
			// if t starts near zero.
			t -= Time.deltaTime;
		}

		//Remove the signs, no longer needed, they stay back with
		//the no longer peristent road chunks.
		for(int a = 0; a < Lanes.Length; a++)
		{
			Destroy(laneObjects[a]);
		}
		
		//Move the ramp sprite to the current scene end
		RampGraphics.transform.position = new Vector3(
			RampGraphics.transform.position.x, 
			RampGraphics.transform.position.y, 
			SpawnCursor.position.z + 10f
		);
		RampGraphics.SetActive(true);
		
		//Move the chevron stripes to the currect lane
		goodLaneTransform.position = new Vector3(Lanes[rampLane].transform.position.x, goodLaneTransform.position.y, goodLaneTransform.position.z);

		//Begin checking if the player made the ramp
		StartCoroutine(SuccessChecker(rampLane, SpawnCursor.position.z + 10f));
	}
	
	//runs until player either passes the end or makes the ramp
	IEnumerator SuccessChecker(int rampLane, float zPosition)
	{
		var runningLogic = true;

		Transform playerTransform = DriveOrDie.PlayerTransform;
		// Checks once per frame and stops after the first frame the player passes half a unit
		// before the ramp end.
		while(runningLogic)
		{
			//If the player has reached the end
			if(playerTransform.position.z > zPosition - 0.5f)
			{
				runningLogic = false;
				
				var player = DriveOrDie.PlayerTransform.GetComponent<PlayerCarControllerC>();
				
				//Check if the player is in the right lane
				if(Mathf.Abs(playerTransform.position.x - Lanes[rampLane].transform.position.x) < 1.0f)
				{
					player.Jump();
					DriveOrDie.playerCamera.offset = new Vector3(-2f, -3f, 2.5f);
					StartCoroutine(ReturnCamera(2f, true));
					// Slow motion and half speed last until ReturnCamera restores time scale and
					// pitch; maxSpeed is doubled back there, undoing this halving.
					Time.timeScale = 0.5f;
					gameMusic.pitch = 0.5f;
					player.currentSpeed *= 0.5f;
					player.maxSpeed *= 0.5f;
				}
				else //player did not make ramp successfully, take some damage.
				{
					QF_GlobalSound.Play(SoundLibrary.Player_Hit);
					player.ApplyDamage(1.0f);
					// The miss path also runs ReturnCamera, with no halving of maxSpeed to undo.
					StartCoroutine(ReturnCamera(2f, false));
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so at 0.5 time scale the first 2 second wait lasts about 4
	/// real seconds.
	/// </summary>
	IEnumerator ReturnCamera(float waitTime, bool speedHalved)
	{
		yield return new WaitForSeconds(waitTime);
		DriveOrDie.playerCamera.offset = new Vector3(0.0f, 0.0f, 0.0f);
		Time.timeScale = 1.0f;
		gameMusic.pitch = 1.0f;
		yield return new WaitForSeconds(0.5f);
		Destroy(loadBearer);
		var player = DriveOrDie.PlayerTransform.GetComponent<PlayerCarControllerC>();
		if (speedHalved) player.maxSpeed *= 2f;
	}
	

	/// <summary>
	/// Weighted pick: with weights 1, 2, 1 a roll of 2.5 skips lane 0 (2.5 to 1.5), hits lane 1
	/// because 1.5 &lt; 2.
	/// </summary>
	private int GetRandomLane()
	{
		//when spawning through warp tunnel, spawn depending on lane's weightings
		float totalWeight = 0f;
		foreach(Lane L in Lanes)
		{
			totalWeight += L.spawnWeight;
		}
		float laneRoll = UnityEngine.Random.Range(0f, totalWeight);
		
		for(int a = 0; a < Lanes.Length; a++)
		{
			//if this lane is heavier than the remaining weight, use it
			//otherwise, remove its weight from the remaining weight and try the next lane
			if(laneRoll < Lanes[a].spawnWeight)
			{
				return a;
			}
			laneRoll -= Lanes[a].spawnWeight;
		}
		// Reached only if the roll equals the total weight or every weight is zero; lane 0 is then
		// used.
		return 0;
	}
}
