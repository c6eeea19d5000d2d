using UnityEngine;

/// <summary>
/// The lanes of a scene's road, set in the editor.
/// </summary>
public class LaneContainer : MonoBehaviour {
	public Lane[] Lanes;
}
