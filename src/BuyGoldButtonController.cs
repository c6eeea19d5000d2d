/*
 * Shows a gold pack's amount and price on a store button, and scales each label's character size
 * so the text fits a fixed width. Start switches productIdentifier to the Android one and writes
 * the default USD price, which SetPriceText can later replace with any string.
 */
using UnityEngine;

public class BuyGoldButtonController : MonoBehaviour {
    public int goldAmount;
    public string productIdentifier;
    public string productIdentifierAndroid;
    public string productIdentifierMac;
    public float defaultPriceUSD = .99f;
    public string localPrice;
    public string localCurrency;

    public SpriteText goldAmountText;
    public SpriteText priceText;
    public UIButton button;

    private void Start() {
        productIdentifier = productIdentifierAndroid;
        SetGoldText(goldAmount, "#,0");
        SetPriceText(defaultPriceUSD.ToString("$##0.00"));
    }

    private void SetGoldText(int gold, string formatString="") {
        goldAmountText.Text = gold.ToString(formatString);
        ResizeText(goldAmountText, 39, 8.36f);
    }

    public void SetPriceText(string text) {
        priceText.Text = text;
        ResizeText(priceText, 39, 8.36f);
    }

    public void ResizeText(SpriteText spriteText, float targetWidth, float maxSize = -1) {
        float unscaledTextWidth = spriteText.GetWidth(spriteText.Text);
        // Treats the measured width as proportional to character size: size 10 measuring 78 wide
        // gives 39 * 10 / 78 = 5 for a 39-wide target.
        float unscaledToScaled = spriteText.characterSize / unscaledTextWidth;
        float scaledFontSize = targetWidth * unscaledToScaled;
        // A maxSize of zero or less means no upper cap, only a floor of 0.
        if (maxSize > 0) {
            scaledFontSize = Mathf.Clamp(scaledFontSize, 0, maxSize);
        } else {
            scaledFontSize = Mathf.Max(scaledFontSize, 0);
        }
        spriteText.SetCharacterSize(scaledFontSize);
    }

}
