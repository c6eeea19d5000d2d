using UnityEngine;
using System.Collections;

/// <summary>
/// LoadGame runs from Start. BeginGame runs setup, powerups and the intro once per scene load,
/// because the intro camera is destroyed afterwards.
/// </summary>
public class DODGameController : MonoBehaviour {
	public PlayerCarControllerC playerScript;
	public Transform playerTransform;
	public PlayerCarStats playerStats;
	public MissionManager missionManager;
	public DODSpawnType enemyCarSpawnType;
	public GameObject lightningFlash;
	public bool EscapeShouldGoBackNotPause = true;
	
	public MissionSetup missionSetup;
	
	public GameObject enemyBikerPrefab;
	public GameObject enemyHondaPrefab;
	public Transform enemyCarSpawnCursor;
	
	public GameObject loadingScreen;
	
	//The game scene's GUI
	public GameObject gameGUIRoot;
	public HeartBarController healthBar;
	public AttackButtonController attackButtons;
	public Camera guiCamera;
	
	//The tutorial GUI
	public GameOverController gameOverController;
	public GameObject tiltToSteer;
	public GameObject macControls;
	public GameObject smashCars;
	
	//Pause popup
	public Popup1ButtonController pausePopup;
	
	public AudioSource gameMusic;
	public string audioLibraryPath = "Others/-QF_GlobalSound2";
	
	public int bonusGold;
	public int goldPickedUp;
	
	private bool showedSmashCars = false;
	
	private float pauseOldTimescale;
	
	public ChunkMover roadChunkMover;
	
	public Camera playerCamera;
	public GameObject introCamera;
	
	// Use this for initialization
	
	void Start () {
		DriveOrDie.EnemySpawnCursor = enemyCarSpawnCursor;
		Time.timeScale = 1;
		StartCoroutine(LoadGame());
		
	}
	
	//NOTE: this method must be called after the player car prefab has been selected.
	private void setupPlayerCar() {
		// A null car name falls back to the default car.
		if(DriveOrDie.playerCarResourceName == null) {
			DriveOrDie.playerCarResourceName = DriveOrDie.defaultCarResourceName;
		}
		
		GameObject playerCar = DriveOrDie.GetCarObject(DriveOrDie.playerCarResourceName);
		playerStats = playerCar.GetComponent<PlayerCarStats>();
		
		// The rival is the opposite type: a Honda player faces the biker, any other car faces the
		// Honda. It is created inactive.
		if(playerStats.isHonda) {
			DriveOrDie.enemyInstance =  Instantiate(enemyBikerPrefab) as GameObject;
			DriveOrDie.enemyInstance.SetActive(false);
		}
		else { 
			DriveOrDie.enemyInstance = Instantiate(enemyHondaPrefab) as GameObject;
			DriveOrDie.enemyInstance.SetActive(false);
		}
		
		playerScript.SetupFromPlayerCarStats(playerStats);
		
		playerCar.transform.parent = playerScript.transform;
		
		// Each call shifts the controller 2 units further along x.
		playerScript.transform.position = playerScript.transform.position + new Vector3(2,0,0);
	}
	
	public float GetPlayerScore() {
		return 0;
	}
	
	//Note: three levels of deeper setup is required -- placing all of this in the .OnLoaded handler would be too much.
	
	private IEnumerator LoadGame() {
		
		// The loading screen expects 4 objects, and each step below reports 1. Adding or removing
		// a step means changing this count.
		LoadingManager.Reset();
		
		LoadingManager.delegates.Add(loadingScreen);
		
		LoadingManager.AddObject(4);
		
		yield return null; //stop execution for a frame to update the main loop and initialize the LoadingManager
		
		//Order matters for load tasks -- changes on main thread can overwrite changes made inside of an IEnumerator
		//Total load objects -- 4;
		
		missionSetup.Setup();
		
		//setup the road chunks
		
		GameObject roadChunkObject = Instantiate(Resources.Load(DriveOrDie.mission.sceneDefinition.roadChunksPath)) as GameObject;
		roadChunkMover.ChunkLength = DriveOrDie.mission.sceneDefinition.roadChunkLength;
		roadChunkMover.ChunkPool = roadChunkObject.GetComponent<EditedObjectPool>();
		
		
		roadChunkMover.ChunkPool.DisableAll();
		roadChunkMover.StartGame();
		
		LoadingManager.ObjectLoaded(1);
		
		yield return null;
		
		//about to choose one randomly from a list
		
		int musicIndex = UnityEngine.Random.Range(0, DriveOrDie.mission.sceneDefinition.musicPaths.Length);
		// Random.Range with ints excludes the maximum, so 3 paths give an index of 0, 1 or 2. An
		// empty array leaves no valid index.
		gameMusic.clip = Resources.Load(DriveOrDie.mission.sceneDefinition.musicPaths[musicIndex]) as AudioClip;
		LoadingManager.ObjectLoaded(1);
		
		yield return null;
		
		
		//load the audio library
		Instantiate(Resources.Load(audioLibraryPath));
		LoadingManager.ObjectLoaded(1);
		
		yield return null;
		
		//setup the skybox
		missionSetup.SetupSkybox();
		LoadingManager.ObjectLoaded(1);
		
		yield return null;
	}
	
	public void EnactPowerup(StoreItem powerup) {
		Debug.Log ("powerup: "+powerup.ToString());
		switch(powerup.itemType) {
		case StoreItem.ItemType.ExtraHeart:
			playerScript.maxHealth++;
			playerScript.Health = playerScript.Health + 1;
			break;
		case StoreItem.ItemType.GoldMagnet:
			// Sets a fixed scale, so a second GoldMagnet does not enlarge it further.
			playerScript.coinMagnet.localScale = new Vector3(12.0f,12.0f,12.0f);
			break;
		}
		
	}
	
	public void ShowGameGUI() {
		macControls.SetActive(false);
		tiltToSteer.animation.Play ();
		// Plays DismissGameGUI backwards to show the GUI. Time starts 2 s past the end, for
		// example at 3.0 for a 1 s clip, and counts down.
		AnimationState state = gameGUIRoot.animation["DismissGameGUI"];
		state.speed = -1.0f;
		state.time = state.length + 2.0f;
		
		gameGUIRoot.animation.Play("DismissGameGUI");
		
	}
	
	public void BeginGame() {
		bonusGold = 0;
		EscapeShouldGoBackNotPause = false;
		setupPlayerCar();
		attackButtons.BindButtonDelegates();
		// Runs after setupPlayerCar has configured playerScript from the car's stats.
		for(int i = 0; i < DriveOrDie.powerups.Count; i++) {
			EnactPowerup(DriveOrDie.powerups[i]);
		}
		
		// Refreshed after the powerups so an extra heart appears.
		healthBar.RefreshActiveHearts();
		//prevent future powerups from being spent
		DriveOrDie.powerups.Clear();
		
		gameMusic.Play();
		
		// From here on, losing app focus pauses the game.
		gameOver = false;
		
		StartCoroutine(BeginGameAnimation());
	}
	
	IEnumerator BeginGameAnimation() {
		introCamera.SetActive(true);
		introCamera.animation.Play();
		
		// Scaled time, so while paused at 0.005 this takes about 600 real seconds.
		yield return new WaitForSeconds(3);
		
		Destroy(introCamera);
		playerCamera.enabled = true;
		
		ShowGameGUI();
		
		playerScript.StartDriving();
		missionManager.BeginMission();
		
	}
	
	/// <summary>
	/// Starts true so a focus loss before BeginGame opens no pause popup.
	/// </summary>
	private bool gameOver = true;
	
	public void GameOver(bool didPlayerWin) {
		EscapeShouldGoBackNotPause = true;
		playerScript.MakeInvincible();
		
		//Prevents edge case where player indicates crash was their fault after collision with enemy
		playerScript.DisableControls();
		
		// Lets the screen sleep again; UnpauseGame sets it to never sleep.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		gameOver = true;
		AnimationState state = gameGUIRoot.animation["DismissGameGUI"];
		state.speed = 1.0f;
		state.time = 0.0f;
		 
		gameMusic.Stop();
		
		gameGUIRoot.animation.Play("DismissGameGUI");
		gameOverController.OpenGameOver(didPlayerWin);
	}
	
	public void PlayAgain() {
		// DriveOrDie statics survive the reload, and the powerups list was already emptied, so a
		// replay gets no powerups.
		Application.LoadLevelAsync("RideOrDie_Game");
	}
	
	public void PlayAgainForce() {
		Application.LoadLevelAsync("RideOrDie_Game");
	}
	
	public void BackToMenu() {
		DriveOrDie.startMenuAtMissionScreen = true;
		Application.LoadLevelAsync("RideOrDie_Menu");
		
	}
	
	void Update () {
		if(Input.GetKeyDown("escape")) {
			
			// Before BeginGame and after GameOver, escape loads scene index 1 instead of pausing.
			if(EscapeShouldGoBackNotPause) {
				Application.LoadLevel(1);
			}
			else {
				PauseGame();
			}
		}
	}
	
	
	//Pauses the game when the application loses focus.
	void OnApplicationPause(bool pause) {
		if(pause && !gameOver) {
			PauseGame();
		}
	}
	
	
	public void PauseGame() {
		// The OK button calls UnpauseGame on this object by name, so renaming that method breaks
		// unpausing.
		pausePopup.okDelegate = gameObject;
		pausePopup.okMethodToCall = "UnpauseGame";
		
		pausePopup.Open();
		
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		
		
		//Prevent double pausing the game
		if(Time.timeScale > 0.005f) {
			pauseOldTimescale = Time.timeScale;
			// A second pause sees 0.005, which is not greater, so the saved scale stays at the
			// pre-pause value, for example 1.
			Time.timeScale = 0.005f;
		}
	}
	
	public void UnpauseGame() {
		Debug.Log ("Game unpaused! Old timescale = "+pauseOldTimescale);
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		pausePopup.Close();
		
		Time.timeScale = pauseOldTimescale;
	}
	
	public void ShowSmashCars() {
		// Plays at most once per scene load.
		if(!showedSmashCars) {
			smashCars.animation.Play();
			showedSmashCars = true;
		}
	}
}
