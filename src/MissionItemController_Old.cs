/*
 * Holds an older mission row's references to its texts, lock icon and medal objects. Only the
 * locked flag and Unlock act. Unlock moves the lock icon 1000 units along its own y and z, while
 * SetMission and HideMedals have empty bodies.
 */
using UnityEngine;

/// <summary>
/// Older mission row.
/// </summary>
public class MissionItemController_Old : MonoBehaviour {
	public MissionManager mission;
	public SpriteText titleText;
	public SpriteText highScoreText;
	public SpriteText lockTextMission;
	
	public GameObject missionIconRoot;
	public GameObject lockIcon;

	public GameObject medalGold;
	public GameObject medalSilver;
	public GameObject medalBronze;
	public GameObject medalNone;

	private float highScore;
	private bool locked = true;

	// Use this for initialization
	void Start () {
	}
	
	public bool IsLocked() {
		return locked;
	}
	
	public void Unlock() {
		locked = false;
		lockIcon.transform.Translate(0,1000,1000);
	}

	void HideMedals() {
	}
	
	public void SetMission(MissionManager newMission) {
	}
}
