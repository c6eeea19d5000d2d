/*
 * Holds a lane number in LaneInteger, and its OnEnable handler does nothing.
 */
using UnityEngine;

public class LaneBlocker : MonoBehaviour
{
	public int LaneInteger;
	
	
	public void OnEnable ()
	{
	}
}
