/*
 * Shows one powerup offer and passes the purchase to whoever set purchaseSuccessfulDelegate.
 * SetPowerup fills the three texts and checks the player's gold. Pressing buy asks the delegate,
 * which returns whether the purchase went through. On failure the refund delegate runs and the
 * menu scene reloads, set to open at the gold store.
 */
using UnityEngine;

public class BuyPowerupController : MonoBehaviour 
{
	public delegate bool PurchasePowerup(PowerupDefinition powerup);
	public delegate void RefundPowerups();
	
	public SpriteText titleText;
	public SpriteText descriptionText;
	public SpriteText priceText;
	public GameObject checkmark;
	public UIButton buyButton;
	
	public PurchasePowerup purchaseSuccessfulDelegate;
	public RefundPowerups refundDelegate;
	
	public bool purchased;
	
	private PowerupDefinition powerup;
	private bool canAfford;
	
	void Start ()
	{
		
	}
	
	public void SetPowerup(PowerupDefinition newPowerup)
	{
		if (newPowerup == null) return;
		
		powerup = newPowerup;  
        titleText.Text = newPowerup.title;
        descriptionText.Text = newPowerup.description;
        priceText.Text = newPowerup.price.ToString();		

		RefreshPriceCheck();
	}
	
	public void RefreshPriceCheck()
	{
		canAfford = (DriveOrDie.PlayerMoney >= powerup.price);
		// Only the case the player cannot pay for changes the button label here; an affordable
		// powerup keeps whatever label the button already has.
		if (!canAfford) buyButton.Text = "Buy Gold";
	}

	public void BuyButtonPressed()
	{
		if (purchaseSuccessfulDelegate != null)
		{
			bool isSuccess = purchaseSuccessfulDelegate(powerup);
			
			if (isSuccess)
			{
				animation.Play();
				purchased = true;
			}
			else
			{
				refundDelegate();
				// MenuController reads this flag one frame after the menu scene starts, opens the
				// gold store and then clears it.
				DriveOrDie.startMenuAtBuyGoldScreen = true;
				Application.LoadLevelAsync("RideOrDie_Menu");
			}
		}
	}
}
