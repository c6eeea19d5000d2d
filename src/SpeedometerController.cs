/*
 * Shows the car's current speed as a whole number, with negatives shown as 0 and fractions
 * dropped, so 57.9 shows 57.
 */
using UnityEngine;

public class SpeedometerController : MonoBehaviour {
    public PlayerCarControllerC playerCar;
    public SpriteText speedText;

	void Update () {
        int speed = (int)Mathf.Max(0, playerCar.currentSpeed);
        speedText.Text = speed.ToString("F0");
	}
}
