using UnityEngine;

/// <summary>
/// One row in the upgrade list. Shows an item's icon, title and level bar, and turns clicks on its
/// button into purchase, equip or upgrade actions through the two delegates.
/// </summary>
public class UpgradeItemController : MonoBehaviour
{
	public GameObject itemPrefab;
	public GameObject iconRoot;
	public SpriteText titleText;
	public UIButton button;
	public UIRadioBtn background;
	public UIProgressBar progressBar;

	/// <summary>
	/// Returns true only when the purchase went through, so the caller knows whether to refresh the
	/// button.
	/// </summary>
	public delegate bool UpgradeButtonDelegate(UpgradeItemController itemController);
	public delegate void ItemSelectedDelegate(UpgradeItemStats item);
	public UpgradeButtonDelegate upgradePurchasedDelegate;
	public ItemSelectedDelegate itemSelectedDelegate;
	
	protected UpgradeItemStats _item;
	public UpgradeItemStats Item { get { return _item; } }

	// Set to true if we have tried to use SetItemPrefab. This allows us to call SetItemPrefab
	// before Start, because the item may not be directly loaded at Start.
	private bool itemIsSetup = false;
	
	// These two variables are stored separately so that they can be set before the item is set, which may
	// not happen until Start.
	private int _currentLevel = 0;
	private int _maxLevel = 6;
	public int CurrentLevel
	{
		get
		{
			return _currentLevel;
		}
		set
		{
			_currentLevel = value;
			// Clamp into the min..max range, so a stored level outside it can never index past
			// levelPrices or overfill the bar.
			if (_currentLevel < _minLevel) _currentLevel = _minLevel;
			if (_currentLevel > _maxLevel) _currentLevel = _maxLevel;
			// With min 0 and max 6, level 3 gives 3 / 6 = 0.5. This is a fraction of the span, not
			// of the max, so a nonzero min would change the result.
			progressBar.Value = ((float)_currentLevel / (float)(_maxLevel - _minLevel));
			UpdateButton();
		}
	}
	public bool IsSelected
	{
		get
		{
			return background.Value;
		}
		set
		{
			background.Value = value;
		}
	}

	private int _minLevel = 0;
	public int MinLevel
	{
		get { return _minLevel; }
	}
	public int MaxLevel
	{
		get { return _maxLevel; }
	}

	protected enum ButtonModeEnum
	{
		PURCHASE,
		EQUIP,
		UPGRADE,
		FULL
	}

	private ButtonModeEnum buttonMode;
	protected ButtonModeEnum ButtonMode
	{
		get
		{
			return buttonMode;
		}
		set
		{
			SetButtonMode( value );
		}
	}


	// Use this for initialization
	public virtual void Start () 
	{
		// Skip this when a picker has already called SetItemPrefab before Start, so the icon is
		// not instantiated twice.
		if(itemPrefab != null && !itemIsSetup)
		{
			SetItemPrefab(itemPrefab);
		}
		
		background.AddValueChangedDelegate( ItemSelectionChanged );
		button.AddValueChangedDelegate( ButtonClicked );
	}
	
	/// <summary>
	/// May be called before Start. Builds the icon under iconRoot from iconPrefab if it is set, and
	/// otherwise from the item prefab itself.
	/// </summary>
	public virtual void SetItemPrefab( GameObject prefab )
	{
		itemPrefab = prefab;

		this._item = prefab.GetComponent<UpgradeItemStats>();
		if( this._item == null )
		{
			UnityEngine.Debug.LogError( "Item Prefab does not have StoreItem component!" );
		}

		// Create the icon for this item
		GameObject icon;
		// If the prefab has no UpgradeItemStats, the error above is logged but execution
		// continues, and this line then dereferences a null _item.
		if( this._item.iconPrefab == null )
		{
			icon = Instantiate(prefab) as GameObject;
		}
		else
		{
			icon = Instantiate(this._item.iconPrefab) as GameObject;
		}
		
		icon.transform.parent = iconRoot.transform;
		icon.transform.localPosition = Vector3.zero + this._item.storeOffset;
		icon.transform.localRotation = Quaternion.Euler(this._item.storeRotation);
		icon.transform.localScale = this._item.storeScale;

		titleText.Text = this._item.description;

		itemIsSetup = true;
	}

	public void UpdateButton()
	{
		// Level 0 means the item is not owned yet, so the only action offered is buying it at
		// levelPrices[0].
		if(CurrentLevel == 0)
		{
			ButtonMode = ButtonModeEnum.PURCHASE;
		}
		else if( CurrentLevel >= MaxLevel )
		{
			if( IsSelected )
				ButtonMode = ButtonModeEnum.FULL;
			else
				ButtonMode = ButtonModeEnum.EQUIP;
		}
		else
		{
			if (IsSelected)
				ButtonMode = ButtonModeEnum.UPGRADE;
			else
				ButtonMode = ButtonModeEnum.EQUIP;
		}
	}

	/// <summary>
	/// Sets buttonMode and the label text. The click handling reads buttonMode, so every label must go with
	/// the mode set here.
	/// </summary>
	protected void SetButtonMode( ButtonModeEnum newMode )
	{
		if( _item == null )
		{
			button.Text = "No Item!";
			return;
		}

		buttonMode = newMode;
		switch( newMode )
		{
			case ButtonModeEnum.PURCHASE:
				button.Text = "Purchase\n$" + _item.levelPrices[0];
				break;
			case ButtonModeEnum.EQUIP:
				button.Text = "Equip";
				break;
			case ButtonModeEnum.UPGRADE:
			{
				if( CurrentLevel < MaxLevel )
				{
					UpdateUpgradePrice();
				}
				else
				{
					// An upgrade is never offered at max level. This re-enters SetButtonMode once,
					// and the FULL case stops the recursion.
					ButtonMode = ButtonModeEnum.FULL;
				}
				break;
			}
			case ButtonModeEnum.FULL:
				button.Text = "Max Level";
				break;
		}
	}

	// Use this when the player selects a new level for this item
	protected void UpdateUpgradePrice()
	{
		if( buttonMode == ButtonModeEnum.UPGRADE && CurrentLevel < MaxLevel )
			button.Text = "Upgrade\n$" + _item.levelPrices[CurrentLevel];
	}
	
	public void ItemSelectionChanged( IUIObject obj )
	{
		UpdateButton();
		if (IsSelected)
		{
			// Throws if no picker has assigned itemSelectedDelegate, so rows must be created
			// through FillList.
			itemSelectedDelegate(_item);
		}
	}
	
	public void ButtonClicked( IUIObject obj )
	{
		switch( ButtonMode )
		{
			case ButtonModeEnum.PURCHASE:
				if( upgradePurchasedDelegate( this ) ) // If it succeed, change the state
				{
					// Buying an item also equips it. Select fires ItemSelectionChanged, which
					// stores the selection.
					Select();
					UpdateButton();
				}
				break;
			case ButtonModeEnum.EQUIP:
				Select();
				// Equipping shows the upgrade price right away, even when the item is already at
				// max level; SetButtonMode then falls back to FULL.
				ButtonMode = ButtonModeEnum.UPGRADE;
				QF_GlobalSound.Play( SoundLibrary.Bonus_Fuel );
				break;
			case ButtonModeEnum.UPGRADE:
				if( upgradePurchasedDelegate( this ) )
				{
					UpdateButton();
				}
				break;
		}
	}

	public void Select()
	{
		IsSelected = true;
	}
}
