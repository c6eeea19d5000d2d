/*
 * Shows one mission row. SetMission stores the mission and fills the instruction text on large
 * rows. CheckLocks then asks DriveOrDie whether the mission is unlocked and beaten. Lock, Unlock
 * and SetCheckmarkIcon show or hide icons by moving them between the row origin and 500 units to
 * the right.
 */
using UnityEngine;

public class MissionItemController : MonoBehaviour {
	public MissionManager mission;
	public SpriteText titleText;
	public SpriteText instructionText;
	public GameObject lockIcon;
	public GameObject checkIcon;
	public UIButton background;
	
	/// <summary>
	/// Starts true, so IsLocked reports locked until CheckLocks has run.
	/// </summary>
	private bool locked = true;

	// Use this for initialization
	void Start () {
	}
	
	public bool IsLocked() {
		return locked;
	}
	
	public void Lock() {
		locked = true;
		background.controlIsEnabled = false;
		lockIcon.transform.localPosition = Vector3.zero;
	}
	
	public void Unlock() {
		locked = false;
		background.controlIsEnabled = true;
		// Translate is relative, so this shift is added to wherever the icon is now, unlike Lock,
		// which sets the position outright.
		lockIcon.transform.Translate(500, 0, 0);
	}
	
	public void SetCheckmarkIcon()
	{
		if (DriveOrDie.IsMissionBeaten(mission))
		{
			checkIcon.transform.localPosition = Vector3.zero;
		}
		else
		{
			checkIcon.transform.localPosition = new Vector3(500, 0, 0);
		}
	}

	public void SetMission(MissionManager newMission) {
		mission = newMission;
		if (newMission.largeMissionButton && instructionText != null)
		{
			instructionText.Text = newMission.instructions;
		}
		// The list fills before the carousel has picked a bike; OpenMissionSelect checks the locks again.
		if (DriveOrDie.playerBikeKey == null) return;
		CheckLocks();
	}

	public void CheckLocks()
	{
		if (DriveOrDie.IsMissionUnlocked(mission))
		{
			Unlock();
		}
		else
		{
			Lock();
		}
		SetCheckmarkIcon();
	}
}
