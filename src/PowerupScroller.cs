/*
 * Fills a UIScrollList with one store entry per powerup prefab. After any value change in the
 * list, it asks the menu to refresh its gold display one frame later. Start also runs a coroutine
 * that, on the next frame, sets the viewable width to match the render camera's aspect.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UIScrollList))]
public class PowerupScroller : MonoBehaviour
{
	public GameObject powerupItemPrefab;
	public MenuController menuController;
	
	private UIScrollList powerupScroller;
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(WaitAndResize());
		
		powerupScroller = gameObject.GetComponent<UIScrollList>();
		powerupScroller.AddValueChangedDelegate(UpdatePlayerGold);
		
		FillPowerupList();
	}
	
	private IEnumerator WaitAndResize()
	{
		// Waiting a frame lets Start assign powerupScroller before it is read below.
		yield return null;
		
		Camera renderCam = powerupScroller.renderCamera;
		// Width is height times aspect, e.g. height 2 at aspect 1.5 gives width 3.
		powerupScroller.viewableArea.Set(renderCam.aspect * powerupScroller.viewableArea.y, powerupScroller.viewableArea.y);
	}
	
	public void UpdatePlayerGold(IUIObject obj)
	{
		Debug.Log("Updating player gold");
		
		if (menuController != null)
		{
			// Skipped when no menuController is set.
			StartCoroutine(UpdateGoldAsync());
		}
	}
	
	private IEnumerator UpdateGoldAsync()
	{
		yield return null;
		menuController.UpdatePlayerGold();
	}
	
	public void FillPowerupList()
	{
		GameObject[] powerupObjects = DriveOrDie.GetAllPowerupObjects();
		
		foreach (GameObject powerup in powerupObjects)
		{
			GameObject o = Instantiate(powerupItemPrefab) as GameObject;
			StoreItemControllerBase controller = o.GetComponent<StoreItemControllerBase>();
			controller.SetItemPrefab(powerup);
			
			// Puts the new entry on the scroller's layer.
			TBUtilities.SetLayerRecursively(o, gameObject.layer);
			
			powerupScroller.AddItem(o);
		}
	}
}
