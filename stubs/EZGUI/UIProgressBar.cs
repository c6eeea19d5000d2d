// Stand-in for EZGUI's UIProgressBar: Value from 0 to 1; its right edge (BottomRight.x) follows the
// filled part, width * Value from the left edge.
using UnityEngine;

public class UIProgressBar : UIControlBase
{
	[SerializeField] float barValue;

	public float Value
	{
		get { return barValue; }
		set { barValue = Mathf.Clamp01(value); }
	}

	public override Vector3 BottomRight
	{
		get
		{
			Vector3 topLeft = TopLeft;
			return new Vector3(topLeft.x + width * barValue, topLeft.y - height, 0);
		}
	}
}
