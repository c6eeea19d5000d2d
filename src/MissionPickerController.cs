/*
 * Builds the scrolling mission list from DriveOrDie's mission objects at Start. It picks a large
 * or normal row prefab per mission and wires each row's background button to the menu controller.
 * CheckLocks refreshes every row's lock and checkmark, and ScrollToCurrentLevel moves the list
 * past the current bike's highest beaten mission.
 */
using UnityEngine;

public class MissionPickerController : MonoBehaviour {
	public GameObject missionItemPrefab;
	public GameObject largeMissionItemPrefab;
	public MenuController menuController;

	UIScrollList scroller;

	// Use this for initialization
	void Start () {
		// FillList and the other methods depend on a UIScrollList on this same object.
		scroller = gameObject.GetComponent<UIScrollList>();
		FillList();
	}

	private void FillList() {
		scroller.ClearList(true);
		
		GameObject[] missionObjects = DriveOrDie.GetAllMissionObjects();
		
		MissionManager currentMissionDef = null;
		
		foreach (GameObject missionObject in missionObjects)
		{
			currentMissionDef = missionObject.GetComponent<MissionManager>();
			
			GameObject newMission;
			
			if (currentMissionDef.largeMissionButton) {
				newMission = scroller.CreateItem(largeMissionItemPrefab).gameObject;
			} else {
				newMission = scroller.CreateItem(missionItemPrefab).gameObject;
			}

			MissionItemController mic = newMission.GetComponent<MissionItemController>();

			if (currentMissionDef == null) {
				Debug.LogWarning("MissionPickerController::FillList(): Mission Definition missing for missionObject: " + missionObject.name);
			}
			mic.SetMission(currentMissionDef);
			// D2 pads the id to two digits, so id 3 shows as "03.".
			mic.titleText.Text = currentMissionDef.id.ToString("D2") + ".";
			mic.background.AddValueChangedDelegate(menuController.MissionSelected);
		}
	}
	
	public void CheckLocks()
	{
		for (int i = 0; i < scroller.Count; i++)
		{
			GameObject missionItemContainer = scroller.GetItem(i).gameObject;
			MissionItemController mic = missionItemContainer.GetComponent<MissionItemController>();

			mic.CheckLocks();
		}
	}

	public void ScrollToCurrentLevel() {
		int maxMissionBeaten = DriveOrDie.CurrentBikeInfo.maxMissionBeaten;
		int indexToScrollTo;
		
		// Targets the row after the highest beaten one, clamped to the list length. With 10 rows
		// and maxMissionBeaten 4, the index is 5 and the list scrolls to item 4. With
		// maxMissionBeaten 12, it scrolls to item 9, the last row.
		if (scroller.Count >= maxMissionBeaten + 1) {
			indexToScrollTo = maxMissionBeaten + 1;
		} else {
			indexToScrollTo = scroller.Count;
		}
		
		scroller.ScrollToItem(indexToScrollTo - 1, 0);
	}
}
