/*
 * Fades a SpriteText's alpha in or out over fadeTime and keeps its colour. Start must run to cache
 * the text before any fade begins.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SpriteText))] 
public class FadeEZGUIText : MonoBehaviour {
	
	public float fadeTime = .5f;
	SpriteText text;
	int fadeNumber =0;
	
	// Use this for initialization
	public void Start () {
		this.text = gameObject.GetComponent<SpriteText>();
	}
	
	void SetTextAlpha(float alpha){
		text.SetColor( new Color(text.color.r, text.color.g, text.color.b, alpha));
	}

    public void TextFadeIn() {
        StartCoroutine(TextFade(0, 1, fadeTime));
    }

	public void TextFadeOut( float startAlpha = 1) {
		StartCoroutine(TextFade(startAlpha, 0, fadeTime));
	}
	
	IEnumerator TextFade(float startAlpha,float endAlpha, float timeToFade) {
		float startTime = Time.time;
		float endTime = startTime+timeToFade;
		float alpha = 0;
		float alphaPercent = 0;
	
		// Each new fade bumps the counter, so an older fade that is still running sees a mismatch
		// and stops stepping.
		fadeNumber++;
		int initialFadeNumber = fadeNumber;
		
		SetTextAlpha(startAlpha);
		while(Time.time< endTime && fadeNumber == initialFadeNumber){
			// Fraction of the fade that has elapsed; Lerp clamps it to 0..1, so 0.25 s into a 0.5
			// s fade gives an alpha halfway between the two ends.
			alphaPercent = (Time.time - startTime)/(endTime-startTime);
			alpha = Mathf.Lerp(startAlpha, endAlpha, alphaPercent);
			SetTextAlpha(alpha);
			yield return null;
		}
		SetTextAlpha(endAlpha);
	}
}
