/*
 * In Awake, copies the Inspector-set name, ID, API key and version into the static
 * GameAnywhereVersion, together with the detected platform code, so request code can read them.
 */
using UnityEngine;

public class GameAnywhereInitializer : MonoBehaviour {
		
	public string applicationName;
	public int appID;
	public string apiKey;
	public int version;

	void Awake () {
		GameAnywhereVersion.applicationName = applicationName;
		GameAnywhereVersion.appID = appID;
		GameAnywhereVersion.apiKey = apiKey;
		GameAnywhereVersion.version = version;
		GameAnywhereVersion.platformID = (int)TBUtilities.Platform;
	}
	
}
