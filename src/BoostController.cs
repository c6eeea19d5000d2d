using UnityEngine;

public class BoostController : MonoBehaviour {
    public PlayerCarControllerC playerCar; 
    public UIButton boostButton;
    public UIProgressBar boostButtonProgressBar;
    public UIProgressBar boostChargeProgressBar;
    public GameObject[] boostFliers;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void EnteredOncomingLane() {
        boostChargeProgressBar.animation.Play("ShowBoostBar");
    }

    void ExitedOncomingLane() {
        boostChargeProgressBar.animation.Play("HideBoostBar");
    }

    void BoostButtonTapped() {
        if (!playerCar.isBoosting && playerCar.BoostCount > 0) {
            boostButtonProgressBar.Value = 1;   //The boost button has a small DismissBoost animation that we play, but it is surfaced
            //by updating the value of the progress bar from full to empty
            boostFliers[playerCar.BoostCount-1].animation.Play("BoostDismiss");
            playerCar.StartBoost();
        } else {
            
        }
    }

    void AddBoost() {
        // Expects BoostCount already raised to include the new boost; count 2 shows flier 1 with
        // animation "BoostFly2".
        GameObject newBoostFlier = boostFliers[playerCar.BoostCount-1];
        newBoostFlier.SetActive(true);
        newBoostFlier.animation.Play("BoostFly"+playerCar.BoostCount);
        QF_GlobalSound.Play(SoundLibrary.Effect_Whoosh);
    }
}
