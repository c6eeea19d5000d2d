/*
 * Runs a daily gold slot machine. ResetSlots fills a scroll list with gold items. Spin records the
 * spin, scrolls near the end of the list with easing, and then calls AddUpGold, which pays the
 * snapped item's gold times a day multiplier. Stored dates gate a free spin and an extra AppKey
 * spin, each allowed again a day later. While the machine is locked, Clock shows the time to
 * midnight and reactivates it there.
 */
using UnityEngine;
using System.Collections;
using System;

public class SlotMachineController : MonoBehaviour {
	public UIScrollList goldScroller;
	public GameObject spinButton;
	public GameObject respinButton;
	public GameObject respinButton2; // 2nd button exists to avoide clipping issues
	public GameObject goldItemPrefab;
	public SpriteText multiplierText;
	public SpriteText totalGoldText;
	public SpriteText spinAgainText;
	public AlignToSpriteText totalGoldIcon;
	public GameObject flyingGoldPrefab;
	public MenuController menuController;
	
	public int itemCount = 70;
	public float spinTime = 3.0f;
	
	/// <summary>
	/// Gold paid by the most recent spin, set in AddUpGold.
	/// </summary>
	protected int totalGoldWon;
	protected int countdownTime;
	/// <summary>
	/// Stops repeated DeactivateSlots calls from starting a second Clock coroutine.
	/// </summary>
	protected bool clockRunning;
	
	// Use this for initialization
	void Start () {
		goldScroller.touchScroll = false;
	}

	public void SetupSlotMachine() {
		if (CanSpin()) {
			ResetSlots();
		} else {
			DeactivateSlots();
		} 
	}

	public void AppKeySpinAgainMain() {
		if (AppKeyHelper.Unlocked)
		{
			Debug.Log("AppKey is enabled, unlocking slot machine");
			// Unlike AppKeySpinAgain, this only shows the spin button and does not play the
			// deactivate clip in reverse.
			ResetSlots();
			ShowSpinButton();
		}
		else
		{
			Debug.Log("AppKey is disabled, showing AppKey wizard");
			AppKeyManager.CheckAppKeyWithWizard("Extra Spin");
		}
	}

	public void AppKeySpinAgain()
	{
		if (AppKeyHelper.Unlocked)
		{
			Debug.Log("AppKey is enabled, unlocking slot machine");
			ResetSlots();
			ActivateSlots();
		}
		else
		{
			Debug.Log("AppKey is disabled, showing AppKey wizard");
			AppKeyManager.CheckAppKeyWithWizard("Extra Spin");
		}
	}
	
	public void ResetSlots() {
		goldScroller.ClearList(true);
		 
		for (int i = 0; i < itemCount; i++) {
			GameObject newItem = Instantiate(goldItemPrefab) as GameObject;
			goldScroller.AddItem(newItem);
		}
		
		// Returns to the first item so the next spin starts from the top of the list.
		goldScroller.ScrollPosition = 0.0f;
		
		animation.Play("SlotMachineRespin");
	}
	
	public void ActivateSlots() {
		AnimationState slotMachineDeactivateState = animation["SlotMachineDeactivate"];
		slotMachineDeactivateState.weight = 1;
		// Playing SlotMachineDeactivate backwards from its end undoes the deactivated look that
		// DeactivateSlots plays forwards.
		slotMachineDeactivateState.speed = -1.0f;
		slotMachineDeactivateState.time = slotMachineDeactivateState.length;
			
		animation.Play("SlotMachineDeactivate");
		
		ShowSpinButton();
	}

	public void ShowSpinButton() {
		AnimationState spinButtonState = spinButton.animation["SlotMachineSpinHide"];
		spinButtonState.speed = -1.0f;
		spinButtonState.time = spinButtonState.length;
		
		spinButton.animation.Play("SlotMachineSpinHide");
	}

	public void CheckRespinButtonActive() {
		// Both copies follow CanRespin, so the respin button appears once a day has passed since
		// the stored extra-spin date.
		respinButton.SetActive(CanRespin());
		respinButton2.SetActive(CanRespin());
	}

	public void DeactivateSlots() {
		goldScroller.ClearList(true);
		
		AnimationState slotMachineDeactivateState = animation["SlotMachineDeactivate"];
		// A high layer makes this state take precedence over clips on lower layers once it is
		// blended in over 0.1 seconds.
		slotMachineDeactivateState.layer = 10;
		slotMachineDeactivateState.weight = 1;
		slotMachineDeactivateState.speed = 1.0f;
		slotMachineDeactivateState.time = 0;
		
		animation.Blend("SlotMachineDeactivate", 1, 0.1f);

		AnimationState spinButtonState = spinButton.animation["SlotMachineSpinHide"];
		spinButtonState.speed = 1.0f;
		spinButtonState.time = 0;
		
		spinButton.animation.Play("SlotMachineSpinHide");
		
		CheckRespinButtonActive();
		
		if (!clockRunning) {
			StartCoroutine("Clock");
		}
	}

	public bool CanSpin()
	{
		// Allows a spin when no stored date parses, or when at least one whole day has passed.
		// RecordSpin stores only the date, at 00:00, so a spin stamped on day 1 unlocks at 00:00
		// on day 2.
		DateTime now = DateTime.Now;

		DateTime lastSpinTime;
		bool success = DateTime.TryParse(DataLibraryPreferences.GetString("LastSpinTime"), out lastSpinTime);

		if (success)
		{
			TimeSpan timeSinceLastSpin = now - lastSpinTime;
			if (timeSinceLastSpin.Days >= 1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return true;
		}
	}

	public bool CanRespin()
	{
		DateTime now = DateTime.Now;

		DateTime lastSpinTime;
		bool success = DateTime.TryParse(DataLibraryPreferences.GetString("LastAppKeySpinTime"), out lastSpinTime);

		if (success)
		{
			TimeSpan timeSinceLastSpin = now - lastSpinTime;
			if (timeSinceLastSpin.Days >= 1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return true;
		}
	}

	public void RecordSpin() {
		GA.API.Design.NewEvent("SpinSlotMachine:Multiplier" + GetDayMultiplier().ToString("00"));
		 
		 // Measured from the previous stamp before the new one is written. If the stamp is day 1
		 // 00:00, a spin on day 2 at 10:00 is 34 hours, so the multiplier rises. A spin on day 3
		 // or later is 48 hours or more, so it resets to 1. An unparseable date gives zero and
		 // leaves the multiplier unchanged.
		 TimeSpan timeSinceLastSpin = TimeSinceLastSpin();

		// If the time since last spin is more than a day but less than two days, increment
		// multiplier, otherwise reset the multiplier back to 1.
		if (timeSinceLastSpin.TotalHours >= 24.0d && timeSinceLastSpin.TotalHours < 48.0d)
		{
			int newMultiplier = GetDayMultiplier() + 1;

			// Caps the multiplier at 10 consecutive days.
			if (newMultiplier > 10)
			{
				newMultiplier = 10;
			}
			
			DataLibraryPreferences.SetInt("SpinMultiplier", newMultiplier);
		}
		else if (timeSinceLastSpin.TotalHours >= 48.0d)
		{		
			DataLibraryPreferences.SetInt("SpinMultiplier", 1);
		}

		// CanSpin still sees the old date here, so a free spin writes LastSpinTime, and a spin
		// made after the free one is used writes LastAppKeySpinTime.
		if (CanSpin())
		{
			DataLibraryPreferences.SetString("LastSpinTime", DateTime.Now.Date.ToString());
		}
		else
		{
			DataLibraryPreferences.SetString("LastAppKeySpinTime", DateTime.Now.Date.ToString());
		}

		CheckRespinButtonActive();
	}

	public TimeSpan TimeSinceLastSpin()
	{
		DateTime now = DateTime.Now;

		DateTime lastSpinTime;
		bool success = DateTime.TryParse(DataLibraryPreferences.GetString("LastSpinTime"), out lastSpinTime);

		if (success)
		{
			return now - lastSpinTime;
		}
		else
		{
			return TimeSpan.FromSeconds(0);
		}
	}

	public TimeSpan GetTimeToMidnight()
	{
		TimeSpan diff = DateTime.Now.Date.AddDays(1) - DateTime.Now;
		// Rebuilding from hours, minutes and seconds drops the fractional seconds, so the clock
		// text reads like 05:12:09.
		return new TimeSpan(diff.Hours, diff.Minutes, diff.Seconds);
	}
	
	public void Spin () {
		// Hidden for the whole payout; FlyingGoldAsync shows it again at the end.
		menuController.HideBackButton();
		RecordSpin();
		
		AnimationState spinButtonState = spinButton.animation["SlotMachineSpinHide"];
		// Playing the hide clip forwards from 0 slides the spin button away, the reverse of
		// ShowSpinButton.
		spinButtonState.speed = 1.0f;
		spinButtonState.time = 0;
		
		spinButton.animation.Play();
		
		// Stops four items short of the end, at index 66 with the default 70 items.
		goldScroller.ScrollToItem(goldScroller.Count - 4, spinTime, EZAnimation.EASING_TYPE.SinusoidalInOut);
		
		// The extra 0.1 seconds means the scroll has ended when AddUpGold reads SnappedItem.
		Invoke("AddUpGold", spinTime + 0.1f);
		
		StartCoroutine(PlaySpinSounds());
	}
	
	IEnumerator PlaySpinSounds() {
		float total = goldScroller.Count;
		
		yield return new WaitForSeconds(0.4f);
		
		
		for (int i = 0; i < total; i++)
		{	
			QF_GlobalSound.Play(SoundLibrary.Bonus_Coin);
			// The wait is (spinTime + 3) / total times (cos((i/total + 0.5)π) + 1.02). With 70
			// items and spinTime 3, it is about 0.087 s at i 0, 0.002 s at i 35 and 0.084 s at i
			// 69, so clicks speed up and then slow.
			yield return new WaitForSeconds((spinTime+3) / total * (Mathf.Cos((i / total + 0.5f) * Mathf.PI) + 1.02f));
		}
	}
	
	/// <summary>
	/// Clamps the stored value into the range 1 to 10 whatever was saved.
	/// </summary>
	int GetDayMultiplier() {
		int multiplier = DataLibraryPreferences.GetInt("SpinMultiplier");
		
		if (multiplier < 1) {
			multiplier = 1;
		}
		
		if (multiplier > 10) {
			multiplier = 10;
		}

		return multiplier;
	}

	void AddUpGold() {
		GameObject item = goldScroller.SnappedItem.gameObject;
		item.animation.Play();
		int multiplier = GetDayMultiplier();
		int gold = item.GetComponent<SlotMachineItemController>().gold;
		
		// Gold 500 with multiplier 3 pays 1,500, shown with a thousands separator and "x3".
		totalGoldWon = gold * multiplier;
		multiplierText.Text = "x" + multiplier;
		totalGoldText.Text = totalGoldWon.ToString("#,0");
		
		totalGoldIcon.UpdatePosition();
		
		DriveOrDie.PlayerMoney += totalGoldWon;
		
		// Playe add up animation (sound, flashy bar, whatever)
		AnimationState slotMachineBGState = animation["SlotMachineAddUp"];
		
		slotMachineBGState.speed = 1.0f;
		slotMachineBGState.time = 0;
		
		animation.Play("SlotMachineAddUp");
	}
	
	// Animation Trigger
	public void StartFlyingGold() {
		// Refreshes the gold display, then spawns 15 coins over one second before restoring the
		// back button.
		menuController.UpdatePlayerGold();
		
		StartCoroutine(FlyingGoldAsync());
	}

	IEnumerator FlyingGoldAsync() {
		int count = 15;
		float time = 1.0f;
		
		for (int i = 0; i < count; i++)
		{
			GameObject newFlyingGold = Instantiate(flyingGoldPrefab) as GameObject;
			newFlyingGold.transform.parent = totalGoldIcon.transform;
			newFlyingGold.transform.localRotation = Quaternion.identity;
			QF_GlobalSound.Play(SoundLibrary.Bonus_Coin);
			yield return new WaitForSeconds(time / count);			
		}
		
		menuController.ShowBackButton();
	}

	public void PlayClunkSound() {
		QF_GlobalSound.Play(SoundLibrary.GUI_Click);
	}

	/// <summary>
	/// When midnight passes, resets and reactivates the slots, which is exactly when CanSpin's
	/// one-day gap from a midnight-stamped date is met.
	/// </summary>
	IEnumerator Clock() {
		clockRunning = true;

		DateTime midnight = DateTime.Now.Date.AddDays(1);

		while (DateTime.Now < midnight)
		{
			TimeSpan timeToMidnight = GetTimeToMidnight();
			spinAgainText.Text = timeToMidnight.ToString();

			yield return new WaitForSeconds(1.0f);
		}

		clockRunning = false;
		ResetSlots();
		ActivateSlots();
	}
}
