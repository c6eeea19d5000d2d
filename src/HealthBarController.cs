/*
 * Each frame sets the health bar to the current fraction of max health and keeps the spark emitter
 * at the bar's right edge.
 */
using UnityEngine;

public class HealthBarController : MonoBehaviour {
    public PlayerCarControllerC playerCar;
    public UIProgressBar healthBar;
    public GameObject sparkEmitter;

	// Update is called once per frame
	void Update () {
        healthBar.Value = (float)playerCar.Health / playerCar.maxHealth;
        sparkEmitter.transform.localPosition = new Vector3(healthBar.BottomRight.x, sparkEmitter.transform.localPosition.y, sparkEmitter.transform.localPosition.z);
	}
}
