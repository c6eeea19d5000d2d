/*
 * Fills the car stats panel for the bike the carousel picked: name, speed, handling and
 * acceleration chevrons, the engine and weapon chosen in their pickers, and mission progress.
 * CarPickerController calls SetCar on each selection. MenuController calls RefreshStats when
 * reopening the screen, and passes false when going back so the pickers are left as they are.
 */
using UnityEngine;

public class CarStatsPanelController : MonoBehaviour 
{
	public SpriteText carName;	
	public SpriteText unlockText;
	public SpriteText carPriceText;
	public SpriteText progressText;
	public SpriteText engineText;
	public SpriteText weaponText;
	public GameObject unlockTextRoot;
	public GameObject appKeyUnlockTextRoot;
	public AlignToSpriteText goldIcon;
	public UIButton selectButton;
	public CarStatChevronController statSpeed;
	public CarStatChevronController statAcceleration;
	public CarStatChevronController statHandling;
	public CarStatChevronController statDurability;
	public CarStatChevronController statGas;
	public BuyItemPopupController buyPopup;
	public UpgradeEnginePicker enginePicker;
	public UpgradeWeaponPicker weaponPicker;
	
	private PlayerCarStats currentCar;
	private int missionCount;
	
	public void Awake()
	{
		// The mission count is read once on Awake and is the denominator for progress.
		missionCount = DriveOrDie.GetAllMissionObjects().Length;
	}
	
	public void SetCar(PlayerCarStats newCar)
	{
		currentCar = newCar;
		RefreshStats(true);
	}
	
	public void RefreshStats(bool refreshPickers=true)
	{
		// A menu opened from the game asks before the carousel has snapped to a bike; SetCar refreshes then.
		if (currentCar == null) return;
		carName.Text = "- " + currentCar.Name + " -";
		statSpeed.SetValue(currentCar.TopSpeed);
		statHandling.SetValue(currentCar.Handling);		
		statAcceleration.SetValue(currentCar.Acceleration);
		if (refreshPickers) enginePicker.Refresh();
		// The engine and weapon texts change only when the picker reports a selected item;
		// otherwise the old text stays.
		UpgradeItemStats item = enginePicker.SelectedItem;
		if (item != null) engineText.Text = item.shortName;
		if (refreshPickers) weaponPicker.Refresh();
		item = weaponPicker.SelectedItem;
		if (item != null) weaponText.Text = item.description;
		// Progress is the highest mission beaten over the mission count, rounded to a whole
		// percent: 3 of 12 shows "25%".
		progressText.Text = (Mathf.RoundToInt((float)DriveOrDie.bikeInfoStore[currentCar.id].maxMissionBeaten / (float)missionCount * 100)).ToString() + "%";
		
	}
	
	private BikeInfo BikeInfo()
	{
		return DriveOrDie.bikeInfoStore[currentCar.id.ToString()];
	}
}
