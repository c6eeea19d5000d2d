/*
 * Static application settings that GameAnywhereInitializer fills in Awake and that TrackAnywhere
 * reads when it builds URLs.
 */
using UnityEngine;

public static class GameAnywhereVersion {
	
	public static int platformID;
	public static string applicationName;
	public static int appID;
	public static string apiKey;
	public static int version;
		
		
}
