/*
 * Static helpers used by the tracking code: lenient string-to-number parsing, recursive layer
 * setting, platform detection cached in _platform, and per-platform user data paths for small text
 * files. GetUserDataPath creates the directory when it is missing, so reading, writing and
 * GetFilePathWWW all make sure the folder exists before the file is touched.
 */
using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Various utilities
/// </summary>
public static class TBUtilities {
	
	public static bool debugging = false;
	public static string productName = "Ride or Die";
	
    /// <summary>
    /// NotYetDetermined marks the cache as empty; the first read of Platform fills it.
    /// </summary>
    private static TBPlatform _platform = TBPlatform.NotYetDetermined;
	
	/// <summary>
	/// TryParse leaves 0 on failure, so null, empty or non-numeric input returns 0 instead of
	/// throwing. For example, "12a" gives 0.
	/// </summary>
	public static int IntFromString(string input) {
		int result;
		Int32.TryParse(input, out result);
		return result;
	}

    public static void DebugLog(string message)
    {
        if (TBUtilities.debugging)
            Debug.Log(message);
    }

    /// <summary>
    /// Parses from startPos to the end of the string; Substring throws if startPos is past the end.
    /// </summary>
    public static int IntFromString(string input, int startPos)
    {
        return IntFromString(input.Substring(startPos));
    }
	
	public static int IntFromString(string input, int startPos, int length) {
		return IntFromString(input.Substring(startPos, length));
	}
	
	
	/// <summary>
	/// Returns the last length characters. For example, ("abcdef", 2) gives "ef".
	/// </summary>
	public static string StringRight(string input, int length) {
		return input.Substring(input.Length-length);
	}
	
	/// <summary>
	/// Returns false for anything Boolean.TryParse rejects, such as "1" or "yes"; both "True" and
	/// "true" give true.
	/// </summary>
	public static bool BoolFromString(string input) {
		bool result;
		Boolean.TryParse(input, out result);
		
		return result;
	}
	
	/// <summary>
	/// Depth-first: sets the object itself, then every descendant through the Transform enumerator.
	/// </summary>
	public static void SetLayerRecursively(GameObject obj, int layer) {
		obj.layer = layer;
		
		foreach (Transform child in obj.transform) {
			SetLayerRecursively(child.gameObject, layer);
		}
	}
	
	
	public static TBPlatform Platform
	{
		get
		{
			// Detection runs only while the cache is negative. After that the stored value is
			// returned, so the screen-size tests below reflect the resolution at the first call.
			if ((int) _platform < 0)
			{
				if (debugging)
					Debug.Log("TrackAnywhere: Detecting Platform...");

				
				// Check the game platform.
				if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
				{
					_platform = TBPlatform.Editor;
					
					if (debugging)
						Debug.Log("Detected Platform: Editor");
				}
                else if (Application.platform == RuntimePlatform.OSXPlayer)
                {
                    _platform = TBPlatform.Mac;

                    if (debugging)
                        Debug.Log("Detected Platform: Mac");
                }
                else if (Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    _platform = TBPlatform.Windows;
					
					if (debugging)
						Debug.Log("Detected Platform: Windows");
				}
				else if (Application.platform == RuntimePlatform.OSXWebPlayer)
				{
					_platform = TBPlatform.MacWeb;
					
					if (debugging)
						Debug.Log("Detected Platform: OSX Web Player");
				}
				else if (Application.platform == RuntimePlatform.WindowsWebPlayer)
				{
					_platform = TBPlatform.WindowsWeb;
					
					if (debugging)
						Debug.Log("Detected Platform: Windows Web Player");
				}
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    // Both reference aspects are rounded to two places: 2/3 gives 0.67 and
                    // 640/1136 gives 0.56. The screen's short side divided by its long side is
                    // rounded the same way, so 640x960 (0.67) counts as a phone and 768x1024
                    // (0.75) counts as a tablet.
                    float iPhoneAspect = (float)Math.Round((2.0f / 3.0f), 2);
                    float retinaiPhoneAspect = (float)Math.Round((640.0f / 1136.0f), 2);
					
					
					float activeAspect = (float)Math.Round((float)(Mathf.Min(Screen.width, Screen.height)) / (float)(Mathf.Max(Screen.width, Screen.height)), 2);
					
					Debug.Log("iOS Aspect:" + activeAspect);
					
					if (activeAspect == iPhoneAspect || activeAspect == retinaiPhoneAspect) {
						_platform = TBPlatform.iOSPhone;
						
						if (debugging)
							Debug.Log("Detected Platform: iOS Phone");
					}
					else {
						_platform = TBPlatform.iOSTablet;
						
						if (debugging)
							Debug.Log("Detected Platform: iOS Tablet");
					}

                }
                else if (Application.platform == RuntimePlatform.Android)
                {
					// Only the longer side is tested. For example, 1280x720 gives a tablet and
					// 960x540 gives a phone; exactly 1000 still counts as a phone.
					if (Mathf.Max(Screen.width, Screen.height) > 1000) {
						_platform = TBPlatform.AndroidTablet;
						
						if (debugging)
							Debug.Log("Detected Platform: Android Tablet");
					}
					else {
                    	_platform = TBPlatform.AndroidPhone;
						
						if (debugging)
							Debug.Log("Detected Platform: Android Phone");
					}
                }
				else if (Application.platform == RuntimePlatform.WiiPlayer)
				{
					_platform = TBPlatform.Wii;
					
					if (debugging)
						Debug.Log("Detected Platform: Wii");
				}
                else if (Application.platform == RuntimePlatform.XBOX360)
                {
                    _platform = TBPlatform.Xbox360;

                    if (debugging)
                        Debug.Log("Detected Platform: Xbox 360");
                }
                else if (Application.platform == RuntimePlatform.PS3)
                {
                    _platform = TBPlatform.PS3;

                    if (debugging)
                        Debug.Log("Detected Platform: PS3");
                }
                else if (Application.platform == RuntimePlatform.FlashPlayer)
				{
					_platform = TBPlatform.Flash;

					if (debugging)
						Debug.Log("Detected Platform: Flash Player");
				}
                else if (Application.platform == RuntimePlatform.NaCl)
				{
					_platform = TBPlatform.Chrome;

					if (debugging)
						Debug.Log("Detected Platform: NaCl");
				}
                else
                {
                    _platform = TBPlatform.Unknown;

                    if (debugging)
                        Debug.Log("Detected Platform: Unknown");
                }
			}
			
			return _platform;
		}
	}
	
	
	/// <summary>
	/// With the default empty filename, the result is just the directory with its trailing
	/// separator.
	/// </summary>
	public static string GetUserDataPath(string filename = "") {
		string path;
		
		string defaultPath = string.Empty;
		
		if (Application.platform == RuntimePlatform.Android)
		{
			defaultPath = Application.persistentDataPath + "/";
		}
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
			defaultPath = GetiPhoneDocumentsPath();
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            defaultPath = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			
			// Removes "/Documents" from the personal folder path to reach the home directory, then
			// appends Library/Application Support/<productName>/.
			defaultPath = defaultPath.Replace("/Documents", string.Empty);
			
			defaultPath = defaultPath + "/Library/Application Support/" + productName + "/";
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            defaultPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
			defaultPath = defaultPath + "/" + productName + "/";
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
			defaultPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
			// The Windows editor joins the path with backslashes, while the Windows player branch
			// above uses forward slashes.
			defaultPath = defaultPath + "\\" + productName + "\\";
        }
		else if (Application.platform == RuntimePlatform.OSXEditor)
		{
			defaultPath = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			
			defaultPath = defaultPath.Replace("/Documents", string.Empty);
			
			defaultPath = defaultPath + "/Library/Application Support/" + productName + "/";
		}
        else
        {
            Debug.LogWarning("Could not determine local data directory!");
			// On other platforms the result is an empty string, with no filename appended and no
			// directory created.
			return string.Empty;
        }
		
		
		
		
		if (debugging) {
			Debug.Log("User data directory: " + defaultPath);
		}
		
		// Creating the folder here lets callers open the file for writing straight away.
		if (!Directory.Exists(defaultPath))
		{
			Directory.CreateDirectory(defaultPath);
		}
		
		path = defaultPath + filename;
		
		return path;
	}
	
	public static string GetFilePathWWW(string path)
    {
        string pathToLoad = "file://" + GetUserDataPath(path);
        return pathToLoad;
    }
	
    private static string GetiPhoneDocumentsPath()
    {
        // Drops the last five characters of dataPath, then everything from the final '/', and then
        // appends /Documents/.
        string path = Application.dataPath.Substring(0, (Application.dataPath.Length - 5));
        path = path.Substring(0, path.LastIndexOf('/'));
        return path + "/Documents/";
    }
	
    public static string ReadDataFromFile(string FileName)
    {
		// Every failure, including a missing file, is caught and returns an empty string, so a
		// caller cannot tell a missing file from an empty one.
		try
		{
			FileName = GetUserDataPath(FileName);

            StreamReader sr = new StreamReader(FileName);
            string Contents = sr.ReadToEnd();
            sr.Close();
            return Contents;
		}
		catch (Exception e)
		{
            if (debugging)
                Debug.Log("Couldn't read file: " + e);
			return string.Empty;
		}
    }
	
    /// <summary>
    /// Overwrites any existing file and writes CRLF after the data. Unlike ReadDataFromFile, errors
    /// here propagate to the caller.
    /// </summary>
    public static void WriteDataToFile(string FileName, string data)
    {
		FileName = GetUserDataPath(FileName);

        StreamWriter sw = new StreamWriter(FileName);
        sw.Write(data);
        sw.Write("\r\n");
        sw.Close();

		if (debugging) {
        	Debug.Log("Saved File: " + FileName);
		}       
    }

}
