/*
 * In Awake, copies its debugging flag and start-app choice onto TrackAnywhere, creating the
 * singleton through Instance if none exists yet.
 */
using UnityEngine;

public class TrackAnywhereInitiator : MonoBehaviour {
	public bool debugging;
	public bool sendStartAppEvent = true;
	
	private void Awake ()
	{
		TrackAnywhere.debugging = debugging;
		
		if (sendStartAppEvent)
		{
			Debug.Log ("TrackAnywhereInitiator: Activating the Start App event");
		}
		TrackAnywhere.Instance.sendStartAppEvent = sendStartAppEvent;
	}
}
