/*
 * Shows a stat as a row of chevrons, one per point. Start dismisses every chevron past the initial
 * value, and SetValue plays the dismiss clip only on the chevrons between the old and new value.
 */
using UnityEngine;

public class CarStatChevronController : MonoBehaviour 
{
	public GameObject[] chevrons;
	public string dismissAnimationName;
	public int value = 1;
	
	private void Start()
	{
		for (int p = 0; p < chevrons.Length; p++)
		{
			if (p >= value) chevrons[p].animation.Play(dismissAnimationName);
		}
	}
	
	public void SetValue(int newValue)
	{
		if (value < 1) value = 1;
		
		// From 2 to 4, i runs 3 and 4, playing chevrons[2] and [3] backward from the end, which
		// brings them in. From 3 to 1, i runs 3 and 2, playing chevrons[2] and [1] forward, which
		// dismisses them. An equal value plays nothing.
		int difference = newValue - value;
		int unitIncrement = (difference > 0) ? 1 : -1;
		int indexOffset = (unitIncrement == 1) ? 1 : 0;
		
		for (int i = value + indexOffset; i != newValue + indexOffset; i += unitIncrement)
		{			
			Animation anim = chevrons[i - 1].animation;
			AnimationState state = anim[dismissAnimationName];
			
			if (state != null)
			{
				state.speed = -1f * unitIncrement;
				state.time = (unitIncrement > 0) ? state.length : 0;
				anim.Play(dismissAnimationName);			
			}			
		}
		value = newValue;
	}
}
