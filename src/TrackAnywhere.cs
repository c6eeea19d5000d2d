/*
 * Sends analytics events to a web endpoint through a singleton MonoBehaviour that survives scene
 * loads, and caches failed sends for resubmission. Awake loads the player ID from PlayerPrefs or
 * asks the server for one. Each successful send triggers RetryUnsubmittedEvents, which resends up
 * to maxEventBatchSize cached events with their original timestamps; any send or resend that fails
 * goes back into the static unsubmittedEvents list. A coroutine saves that list to a text file
 * when it has changed, and Start loads the file back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AA_MiniJSON;
using System.IO;

public sealed class TrackAnywhere : MonoBehaviour
{
	// Debugging
	public static bool debugging = false;
	
	// Event submission
	public static int maxEventBatchSize = 20;
	/// <summary>
	/// Seconds between checks of the dirty flag; the file is written only when the list has
	/// changed.
	/// </summary>
	public static float writeUnsubmittedEventCacheTime = 10.0f;
	
	// API Call variables
	private delegate void TA_ResendEventDelegate(TA_EventToSubmit eventToSubmit, bool success);
	
	
	// Instance reference
	private static TrackAnywhere _instance;
	
	/// <summary>
	/// Sent as the api parameter in every event URL.
	/// </summary>
	private static int api = 2;
	/// <summary>
	/// Stays 0 until it is loaded from PlayerPrefs or assigned by the server, so events sent before
	/// then carry uniqueID 0.
	/// </summary>
	private static int playerUniqueID = 0;
	
	/// <summary>
	/// Placeholders in order are apiKey, appID, platformID, eventID, uniqueID, eventValue, version
	/// and api. The resend URL below adds the escaped timestamp as {8}.
	/// </summary>
	private static string sendEventURL = "http://www.soldetia.com/GameAnywhere/api/TA_TrackEvent.php?apiKey={0}&appID={1}&platformID={2}&eventID={3}&uniqueID={4}&eventValue={5}&version={6}&api={7}";
	private static string resendEventURL = "http://www.soldetia.com/GameAnywhere/api/TA_TrackPastEvent.php?apiKey={0}&appID={1}&platformID={2}&eventID={3}&uniqueID={4}&eventValue={5}&version={6}&api={7}&timestamp={8}";
	
	/// <summary>
	/// Static, so the pending events and the dirty flag below are shared across scene loads. The
	/// flag tells the writer coroutine to save.
	/// </summary>
	private static List<TA_EventToSubmit> unsubmittedEvents = new List<TA_EventToSubmit>();
	private static bool unsubmittedEventCacheChanged = false;
	private static bool resendingEvents = false;
	
	private bool wasStartAppEventSent;
	public bool sendStartAppEvent;
	
	/// <summary>
	/// On first access, creates a new GameObject carrying the component. AddComponent runs Awake,
	/// which marks the object DontDestroyOnLoad.
	/// </summary>
	public static TrackAnywhere Instance
	{
		get
		{
			if (_instance == null)
			{
                GameObject gameObject = new GameObject();
                _instance = gameObject.AddComponent<TrackAnywhere>();
			}
			return _instance;
		}
	}
	
	public static int UniqueID
	{
		get
		{
			return playerUniqueID;
		}
	}
	
    private void Awake()
    {
		DontDestroyOnLoad(gameObject);
		if (debugging)
			Debug.Log("TrackAnywhere: Awake() called!");

        // GetInt returns 0 when the key is absent, and the check below treats 0 as having no ID.
        playerUniqueID = PlayerPrefs.GetInt("TrackAnywhere_UniqueID");
		
		
		if (debugging)
			Debug.LogWarning ("GameAnywhere: Debugging Enabled. Please disable debugging before release for performance reasons.");
		
		if (playerUniqueID > 0)
		{
			if (debugging)
				Debug.Log("TrackAnywhere: UnqueID found: " + playerUniqueID);
		}
		else
		{
			if (debugging)
				Debug.Log("TrackAnywhere: Unique ID not found, requesting new UniqueID!");

			RequestUniqueID();
		}
		
		// Started by name, so the periodic save loop runs for as long as this object lives.
		StartCoroutine("WriteUnsubmittedEventsCoroutine");
    }
	
	private void Start() {
		
		if (debugging)
			Debug.Log("TrackAnywhere: Start() called!");

		
		// TrackAnywhereInitiator can set sendStartAppEvent through Instance. wasStartAppEventSent
		// limits the event to one send per component, as event 1 with value 0.
		if (sendStartAppEvent && !wasStartAppEventSent)
		{
			if (debugging)
				Debug.Log("TrackAnywhere: Sending the Start App event");

			RegisterEvent(1, 0);
			wasStartAppEventSent = true;
		}
		else
		{
			if (debugging)
				Debug.Log("TrackAnywhere: Not sending the Start App event");

		}
		
		// Clears the in-memory list and fills it from the file, so events added before this point
		// are replaced by the file's contents.
		ReadUnsubmittedEventsFromFile();
	}
	
	/// <summary>
	/// Static entry point that creates the singleton if it does not exist yet.
	/// </summary>
	public static void RegisterEvent(int eventID, int userValue = 0) {
		Instance.SendEvent(eventID, userValue);
	}
	
	public void SendEvent(int eventID, int userValue = 0)
	{
		StartCoroutine(SendEventAsync(eventID, userValue));
	}
	
	/// <summary>
	/// Replaces every occurrence of the API key with *** in text meant for logs; an unset key
	/// leaves the URL unchanged.
	/// </summary>
	private static string MaskApiKey(string url)
	{
		if (string.IsNullOrEmpty(GameAnywhereVersion.apiKey))
			return url;
		
		return url.Replace(GameAnywhereVersion.apiKey, "***");
	}
	
    private IEnumerator SendEventAsync(int eventID, int userValue = 0)
    {
        // Platform is cast to its integer code; for example, Windows becomes 3.
        string requestURL = String.Format(sendEventURL, GameAnywhereVersion.apiKey, GameAnywhereVersion.appID, (int)TBUtilities.Platform, eventID, playerUniqueID, userValue, GameAnywhereVersion.version, api);

		if (debugging)
			Debug.Log("TrackAnywhere: Registering event using URL: " + MaskApiKey(requestURL));

        WWW www = new WWW(requestURL);
        yield return www;

        // A successful send starts a retry of cached events. A failed send caches this event,
        // stamped with the current UTC time.
        if (www.error == null)
        {
            RetryUnsubmittedEvents();
        }
        else
        {
			Debug.LogWarning ("TrackAnywhere: Error sending event: " + www.error);
            AddUnsubmittedEvent(eventID, userValue);
        }
    }

    private void ResendEvent(TA_EventToSubmit eventToSubmit, TA_ResendEventDelegate del)
    {
        StartCoroutine(ResendEventAsync(eventToSubmit, del));
    }

    private IEnumerator ResendEventAsync(TA_EventToSubmit eventToSubmit, TA_ResendEventDelegate del)
    {
        // Uses the stored timestamp, URL-escaped because the generated format contains a space and
        // colons.
        string requestURL = String.Format(resendEventURL, GameAnywhereVersion.apiKey, GameAnywhereVersion.appID, (int)TBUtilities.Platform, eventToSubmit.eventID, playerUniqueID, eventToSubmit.userValue, GameAnywhereVersion.version, api, WWW.EscapeURL(eventToSubmit.timestamp));

		if (debugging)
			Debug.Log("TrackAnywhere: Registering event using URL: " + MaskApiKey(requestURL));


        WWW www = new WWW(requestURL);
        yield return www;

        // Success needs no action, because RetryUnsubmittedEvents already removed the event from
        // the list. A failure re-adds it with its original timestamp.
        if (www.error == null)
        {
        }
        else
        {
			Debug.LogWarning ("TrackAnywhere: Error resending event: " + www.error);
			
			AddUnsubmittedEvent(eventToSubmit.eventID, eventToSubmit.userValue, eventToSubmit.timestamp);
		}
    }
	
    public void RequestUniqueID()
    {
        StartCoroutine(RequestUniqueIDAsync());
    }

    private IEnumerator RequestUniqueIDAsync()
    {
        if (playerUniqueID > 0)
        {
            if (debugging)
                Debug.Log("playerUniqueID already saved: " + playerUniqueID);
        }
        else
        {
            string url = "http://www.soldetia.com/GameAnywhere/api/TA_TrackGetID.php";

            WWW www = new WWW(url);
            yield return www;

            if (www.error == null)
            {
                string rawJson = www.text;

                IDictionary responseDictionary =
                    (IDictionary)Json.Deserialize(rawJson);


                // Accepts only a JSON object that contains uniqueID. If the value does not parse,
                // 0 is saved, which the next Awake treats as missing, so it requests an ID again.
                if (responseDictionary != null && responseDictionary.Contains("uniqueID"))
                {
                    string uID = (string)responseDictionary["uniqueID"];

                    int uniqueID;
                    Int32.TryParse(uID, out uniqueID);
					
					
					playerUniqueID = uniqueID;

                    PlayerPrefs.SetInt("TrackAnywhere_UniqueID", uniqueID);
					
					
					if (debugging)
						Debug.Log("TrackAnywhere uniqueID assigned: " + uniqueID);
                }
            }
        }
    }
	
	
	private void AddUnsubmittedEvent(int eventID, int userValue, string timestamp = "") {
		if (debugging)
			Debug.Log("Could not submit event '" + eventID + "', userValue '" + userValue + "'. Current cache size: " + unsubmittedEvents.Count);
		
		// An empty timestamp means a fresh failure, stamped now in UTC as yyyy-MM-dd HH:mm:ss.
		// Resends pass their original timestamp through unchanged.
		if (timestamp == string.Empty)
			timestamp = DateTime.UtcNow.ToString ("yyyy-MM-dd HH:mm:ss");
		
		unsubmittedEvents.Add (new TA_EventToSubmit(eventID, userValue, timestamp));
		unsubmittedEventCacheChanged = true;
	}

    private IEnumerator WriteUnsubmittedEventsCoroutine()
    {
        while (true)
        {
            // Clearing the flag after the write means only a later add or removal triggers the
            // next save.
            if (unsubmittedEventCacheChanged)
			{
				Debug.Log("Writing unsubmitted events to file...");
                WriteUnsubmittedEventsToFile();
                unsubmittedEventCacheChanged = false;
            }
            yield return new WaitForSeconds(writeUnsubmittedEventCacheTime);
        }
    }

    /// <summary>
    /// Writes one line per event. WriteAllLines overwrites the file, so an empty list leaves an
    /// empty file rather than deleting it.
    /// </summary>
    private void WriteUnsubmittedEventsToFile()
    {
        List<string> unsubmittedEventsAsStringArray = new List<string>();
			
		foreach (TA_EventToSubmit eventToSubmit in unsubmittedEvents)
		{
			unsubmittedEventsAsStringArray.Add(eventToSubmit.WriteToString());
		}
			
        string filePath = TBUtilities.GetUserDataPath("TA_UnsubmittedEvents.txt");

		if (debugging)
			Debug.Log("Writing unsubmitted events to disk.  File path: " + filePath);
        File.WriteAllLines(filePath, unsubmittedEventsAsStringArray.ToArray());
    }

    private void ReadUnsubmittedEventsFromFile()
    {
        string filePath = TBUtilities.GetUserDataPath("TA_UnsubmittedEvents.txt");

        if (!File.Exists(filePath))
        {
            if (debugging)
                Debug.Log("No unsubmitted event file exists.");

            return;
        }

        unsubmittedEvents.Clear();

		if (debugging)
			Debug.Log("Reading unsubmitted events from disk.  File path: " + filePath);
        string[] unsubbedEvents = File.ReadAllLines(filePath);
        foreach (string unsubbedEvent in unsubbedEvents)
        {
            TA_EventToSubmit newEventToSubmit = TA_EventToSubmit.CreateFromString(unsubbedEvent);
			unsubmittedEvents.Add(newEventToSubmit);

			if (debugging)
				Debug.Log("Read unsubmitted event: " + newEventToSubmit.WriteToString());
        }

		if (debugging)
			Debug.Log("Successfully read " + unsubmittedEvents.Count + " unsubmitted events from file!");
    }
	
	private void RetryUnsubmittedEvents() {
		// The flag blocks a second run from starting while this one is active; the batch loop
		// below itself finishes within this call.
		if (resendingEvents)
			return;
		
		resendingEvents = true;
		
		if (debugging)
			Debug.Log("TrackAnywhere: Resubmitting failed events");

        if (unsubmittedEvents.Count == 0)
        {
            resendingEvents = false;
            return;
        }

        // Always takes index 0 and removes each event before its resend completes. With 25 cached,
        // 20 are resent now and 5 wait for the next successful send; failed resends are appended
        // to the end again.
        for (int i = 0; i < maxEventBatchSize && unsubmittedEvents.Count > 0; i++)
        {
            ResendEvent(unsubmittedEvents[0], null);
            unsubmittedEvents.RemoveAt(0);
            unsubmittedEventCacheChanged = true;
        }
		
		resendingEvents = false;
	}
}
