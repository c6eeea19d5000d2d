/*
 * Loads the mission prefab named in DriveOrDie, falling back to the default name when none is set.
 * It registers the mission with the game controller and the static mission reference, keeps the
 * screen awake, then spawns the scene's chunk, wires it to the player and starts it. SetupSkybox
 * reads the mission that Setup assigned, so it must run after Setup.
 */
using UnityEngine;

public class MissionSetup : MonoBehaviour
{
	public Transform playerTransform;
	public Transform mainCameraTransform;
	public DODGameController gameController;
	MissionManager missionDefinition;

	public void Setup ()
	{
		if (DriveOrDie.playerMissionResourceName == null)
			DriveOrDie.playerMissionResourceName = DriveOrDie.defaultMissionResourceName;

		// The prefab has to sit under a Resources/MissionManagers folder with exactly this name.
		GameObject missionDefinitionObj = Instantiate(Resources.Load("MissionManagers/" + DriveOrDie.playerMissionResourceName)) as GameObject;
		missionDefinition = missionDefinitionObj.GetComponent<MissionManager>();
		
		gameController.missionManager = missionDefinition;
			
		// Setup Mission Definition
		if (DriveOrDie.mission != missionDefinition)
			DriveOrDie.mission = missionDefinition; // Setting the Reference so the sceneDefinition persists through actions

		// Setting the time until the game locks when idle
		Screen.sleepTimeout = SleepTimeout.NeverSleep;		
	
		string chunkName = missionDefinition.sceneDefinition.chunkName;
		
		GameObject myChunk = Instantiate(Resources.Load("Chunks/" + chunkName)) as GameObject;
		ChunkMover chunkMover = myChunk.GetComponent<ChunkMover>();
		
		chunkMover.PlayerTransform = playerTransform;
		// When the chunk has an obstacle spawner, AddLoadObjects runs first. LoadObstacleThread is
		// then started on the spawner itself, so the coroutine belongs to that component.
		if (chunkMover.obstacleSpawner) { chunkMover.obstacleSpawner.AddLoadObjects(); chunkMover.obstacleSpawner.StartCoroutine(chunkMover.obstacleSpawner.LoadObstacleThread()); }
		chunkMover.StartGame();
	}

	public void SetupSkybox ()
	{
		string skyboxName = missionDefinition.sceneDefinition.skyboxName;
		
		GameObject skybox = Instantiate(Resources.Load("Skyboxes/" + skyboxName)) as GameObject;
		skybox.transform.parent = mainCameraTransform;
		// DontRequireReceiver lets a skybox that has no StartPlaying method load without an error.
		skybox.BroadcastMessage("StartPlaying", null, SendMessageOptions.DontRequireReceiver);
	}
}
