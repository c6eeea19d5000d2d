using UnityEngine;
using System.Collections;

public class SplashScreenController : MonoBehaviour {
	// Use this for initialization
	void Start () {
		StartCoroutine(WaitAndLoad());
	}
	
	IEnumerator WaitAndLoad() {
		// Await a frame, so GA, which uses coroutines instead of monobehavior since we might start the game by non monobehavior methods
		// will be initialized
		yield return null;
		Application.LoadLevelAsync("RideOrDie_Menu");

	}
}
