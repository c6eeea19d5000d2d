/*
 * Confirmation popup for buying a car. Open fills the name and price, returning early for cars
 * already purchased. Unlock asks the car picker to unlock the current car and then closes.
 */
using UnityEngine;

public class UnlockCarController : Popup2ButtonController {
	public SpriteText priceText;
	public CarPickerController carPicker;
	public AlignToSpriteText priceGoldIcon;
	
	public void Open(PlayerCarStats car) {
		if (car.Purchased) {
			return;
		}
		
		messageText.Text = "Unlock " + car.Name + " for:";
		// The "#,#" format shows 1500 as 1,500.
		priceText.Text = car.Price.ToString("#,#");
		priceGoldIcon.UpdatePosition();
		
		Open();
	}
	
	public void Unlock() {
		carPicker.UnlockCurrentCar();
		Close();
	}
}
