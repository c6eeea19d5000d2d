/*
 * Entry point for ad requests. Start adds an AdAnywhereAdCache to the same GameObject and starts a
 * timer; until adRequestDelay has passed, requests get a random backup ad. After that,
 * RequestAdThread asks the server which ad id to show for the format and platform and hands a
 * positive id to the cache, while a zero id or a network error falls back to a backup ad. Ads
 * reach the requesting GameObject through its "AA_AdLoaded" message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdAnywhereManager : MonoBehaviour
{
    /// <summary>
    /// Created in Start, so RequestAd needs Start to have run first.
    /// </summary>
    private AdAnywhereAdCache cache;
   
    public float adRequestDelay;
    /// <summary>
    /// Set true by DelayAdDownloads once adRequestDelay seconds have elapsed.
    /// </summary>
    public bool alreadyWaited;

    public bool debugging;

    public List<BackupAd> backupAds = new List<BackupAd>();

    /// <summary>
    /// Placeholders: {0} api key, {1} app id, {2} format as int, {3} platform as int, {4} version.
    /// </summary>
    private string AdAnywhereURL = "http://api.adserver.example/GameAnywhere/api/AA_AdServe.php?apiKey={0}&appID={1}&formatID={2}&api=1&platformID={3}&version={4}";

    private void Start()
    {
        //Initialize Cache
        cache = gameObject.AddComponent<AdAnywhereAdCache>();
        cache.debugging = debugging;

        if (debugging)
            Debug.LogWarning("Warning: AdAnywhere debugging enabled.  Disable before releasing game for performance reasons.");

        StartCoroutine(DelayAdDownloads());
    }

    IEnumerator DelayAdDownloads()
    {
        if (debugging)
            Debug.Log("Ad Manager: Ad request delay set at " + adRequestDelay + " seconds.");

        yield return new WaitForSeconds(adRequestDelay);

        alreadyWaited = true;

        if (debugging)
            Debug.Log("Ad Manager: Ad request delay is complete.");
    }

    public void RequestAd(GameObject adObject, AA_AdFormat adFormat)
    {
        if (debugging)
            Debug.Log("Ad Manager: Requesting new ad.");

        // A delay of 0 skips the wait entirely, even before DelayAdDownloads has set
        // alreadyWaited.
        if (adRequestDelay == 0 || alreadyWaited)
        {
            if (debugging)
                Debug.Log("Ad Manager: Requesting ad asynchronously");

            StartCoroutine(RequestAdThread(adObject, adFormat));
        }
        else
        {
            if (debugging)
                Debug.Log("Ad Manager: Still below minimum wait time, using backup ad");

            SendBackupAd(adObject, adFormat);
        }
    }

    private IEnumerator RequestAdThread(GameObject adObject, AA_AdFormat adFormat)
    {
        // An app id of 0 ends the coroutine with an error and sends no ad, not even a backup.
        if (GameAnywhereVersion.appID == 0)
        {
            Debug.LogError("AdAnywhereManager::RequestAdThread(): No AppID available!!");
            yield break;
        }

        TBPlatform platformID = TBUtilities.Platform;

        string requestURL = string.Format(AdAnywhereURL, GameAnywhereVersion.apiKey, GameAnywhereVersion.appID, (int)adFormat, (int)platformID, GameAnywhereVersion.version);

        // The logged URL replaces the api key with "***"; the real key goes only into the request.
        if (debugging)
            Debug.Log("Ad Manager: Requesting new ad from server. Request URL: " + string.Format(AdAnywhereURL, "***", GameAnywhereVersion.appID, (int)adFormat, (int)platformID, GameAnywhereVersion.version));

        using (WWW www = new WWW(requestURL))
        {
            yield return www;

            if (www.error == null)
            {
                int adID;
                // The reply body is read as a bare ad id; text that does not parse leaves 0, which
                // takes the backup path below.
                int.TryParse(www.text, out adID);

                if (adID > 0)
                {
                    if (debugging)
                        Debug.LogWarning("Ad Manager: Server provided ad to display.  Ad ID: " + adID);

                    // The cache's coroutine is started on this component, so it runs under the
                    // manager rather than under the cache.
                    StartCoroutine(cache.RequestAd(this, adFormat, adObject, adID));
                }
                else
                {
                    if (debugging)
                        Debug.LogWarning("Ad Manager: No Ad ID retrieved from server, using backup ad.");
                    SendBackupAd(adObject, adFormat);
                }
            }
            else
            {
                SendBackupAd(adObject, adFormat);
                if (debugging)
                    Debug.LogWarning("Ad Manager: Error requesting ad, using backup ad.  Error: " + www.error);
            }
        }
    }

    /// <summary>
    /// Picks one backup ad of the matching format uniformly at random. Random.Range with int bounds
    /// excludes the upper bound, so with 3 matches the index is 0, 1 or 2. The ad sent has id 0 and
    /// no image URL. With no match, only a warning is logged and nothing is sent.
    /// </summary>
    public void SendBackupAd(GameObject adObject, AA_AdFormat adFormat)
    {
        List<BackupAd> ads = backupAds.FindAll(ad => ad.format == adFormat);
        if (ads.Count == 0)
        {
            Debug.LogWarning("No backup ads found for format " + adFormat);
            return;
        }

        int randomAd = UnityEngine.Random.Range(0, ads.Count);
        BackupAd selectedAd = ads[randomAd];

        AA_AdInfo theAd = new AA_AdInfo(0, null, selectedAd.linkURL, selectedAd.texture);
        adObject.SendMessage("AA_AdLoaded", theAd, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Converts a boxed double or long to float and returns defaultValue for null; the type is
    /// checked by its name. Any other boxed type makes the (long) unboxing cast throw.
    /// </summary>
    public float GetAsFloat(object theObject, float defaultValue = 0f)
    {
        if (theObject == null)
            return defaultValue;

        double theFloat = (theObject.GetType().ToString() == "System.Double") ? (double)theObject : ((long)theObject);
        return (float)theFloat;
    }
}
