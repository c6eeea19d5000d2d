/*
 * Drives a loading screen. Start applies the current mission and can centre the screen and show
 * the powerup panel. Progress calls move the bar, LoadingDone reveals the play button, and
 * PlayGame dismisses the screen and hands control on by message.
 */
using UnityEngine;

public class LoadingScreenController : MonoBehaviour {
    public bool centerGameObjectOnStart;
    public bool showPowerups;
    public GameObject powerupItemPrefab;
    public GameObject playGameDelegate;
    public string playGameMethod;
    public UIPanel powerupPanel;
    public UIPanel playButtonPanel;
    public UIScrollList powerupScroller;

    public UIProgressBar progressBar;
    public SpriteText titleText;
    public SpriteText instructionText;

	// Use this for initialization
	void Start () {
        if (DriveOrDie.mission != null) {
            SetMission(DriveOrDie.mission);
        }
        if (centerGameObjectOnStart) {
            transform.localPosition = new Vector3(0, transform.localPosition.y, 100);
        }
        if (showPowerups) {
            powerupPanel.BringIn();
        }
	}

    public void LoadingPercentageChanged(float newPercentage) {
        this.progressBar.Value = newPercentage;
    }

    public void LoadingDone() {
        playButtonPanel.BringIn();
    }

    public void PlayGame() {
        animation.Play("LoadingScreenDismiss");
        // Calls the method named in playGameMethod on playGameDelegate's components by name, so a
        // wrong name is only found at run time.
        playGameDelegate.SendMessage(playGameMethod);
    }
    public void SetMission(MissionManager mission) {
    }
}
