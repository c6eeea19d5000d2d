/*
 * Shows the gold picked up so far, and rewrites the label and realigns its icon only when the
 * count changes.
 */
using UnityEngine;

public class GUIGoldController : MonoBehaviour {
    public DODGameController gameController;

    public SpriteText goldText;
    public AlignToSpriteText goldIcon;

    int lastGold = -1;

	// Update is called once per frame
	void Update () {
	    if (gameController.goldPickedUp != lastGold) {
            lastGold = gameController.goldPickedUp;
            goldText.Text = lastGold.ToString();
            goldIcon.UpdatePosition();
        }
	}
}
