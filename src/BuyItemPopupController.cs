/*
 * Adds a gold price label to the two-button popup and realigns its gold icon to the new text
 * width.
 */
using UnityEngine;

public class BuyItemPopupController : Popup2ButtonController {
    public SpriteText priceText;
    public AlignToSpriteText priceGoldIcon;

    public void SetPrice(int newPrice) {
        priceText.Text = newPrice.ToString("#,#");
        priceGoldIcon.UpdatePosition();
    }
}
