/*
 * On each enable, sets the two sides at plus and minus 5 minus level seconds over 15, so 30
 * seconds gives 3, floored at 0.
 */
using UnityEngine;

public class PlaceConeLane : MonoBehaviour {
	public Transform leftSide;
	public Transform rightSide;
	
	private void OnEnable() {
		float halfWidth = 5 - Time.timeSinceLevelLoad / 15;
		
		if (halfWidth < 0) {
			halfWidth = 0;
		}
		
		leftSide.localPosition = new Vector3(-halfWidth, 0, 0);
		rightSide.localPosition = new Vector3(halfWidth, 0, 0);
	}
}
