/*
 * Caches ad definitions and their textures by ad id and delivers them to ad objects through an
 * "AA_AdLoaded" message. The coroutine RequestAd looks up an id in memory; otherwise it fetches
 * the ad definition as JSON from the server, parses it with ReadResults and passes it to the
 * second RequestAd overload. That overload queues texture loads, which a single ProcessAdRequest
 * coroutine drains one at a time: first from a local PNG, then by download. Downloaded images are
 * saved for later runs. Both paths share the cache list and the processingRequests flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdAnywhereAdCache : MonoBehaviour {

    /// <summary>
    /// Set once in Start; on the web player the local file step is skipped and images are always
    /// downloaded.
    /// </summary>
    private bool runningOnWebPlayer;

    public bool debugging = false;

    /// <summary>
    /// Entries are appended only after their texture loads, so any ad found here carries a texture;
    /// lookups go by id through GetAdIndex.
    /// </summary>
    private List<AA_AdInfo> adCache = new List<AA_AdInfo>();
    private Queue<AdRequest> adRequests = new Queue<AdRequest>();
    /// <summary>
    /// True while ProcessAdRequest is draining the queue; the public RequestAd overload checks it
    /// to avoid starting a second worker.
    /// </summary>
    private bool processingRequests;

    /// <summary>
    /// Placeholders: {0} is the ad id and {1} the platform cast to int.
    /// </summary>
    private string AdRequestURL = "http://api.adserver.example/GameAnywhere/api/AA_GetAd.php?adID={0}&platformID={1}&api=1";

    private void Start()
    {
        runningOnWebPlayer = Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer;

        if (debugging)
            Debug.Log("Ad Cache Initialized.");
    }

    /// <summary>
    /// Resolves a server-chosen ad id into an ad for adObject. A cached id is sent at once.
    /// Otherwise the definition is fetched and parsed, and a parsed ad goes on to the image queue,
    /// while an empty or unparsable reply makes the manager send a backup ad of the given format. A
    /// network error only logs (when debugging), so adObject receives nothing in that case.
    /// </summary>
    public IEnumerator RequestAd(AdAnywhereManager manager, AA_AdFormat format, GameObject adObject, int adID)
    {
        if (debugging)
            Debug.Log("Loading definition of ad: " + adID);

        int theAdIndex = GetAdIndex(adID);

        if (theAdIndex >= 0)
        {
            if (debugging)
                Debug.Log("Ad definition exists in cache, returning ad at cache index: " + theAdIndex);

            adObject.SendMessage("AA_AdLoaded", adCache[theAdIndex], SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            TBPlatform platformID = TBUtilities.Platform;

            string requestURL = string.Format(AdRequestURL, adID, (int)platformID);

            if (debugging)
                Debug.Log("Requesting ad definition from server. Request URL: " + requestURL);

            // The using block disposes the request once the response has been handled.
            using(WWW www = new WWW(requestURL))
            {
                yield return www;

                AA_AdInfo ad = null;
                    
                if (www.error == null)
                {
                    ad = ReadResults(www.text, adObject);
                    if (ad != null)
                    {
                        if (debugging)
                            Debug.Log("Received ad definition from server!");

                        // Not a recursive call: this overload, taking an ad and a GameObject, only
                        // queues the image load and returns without waiting.
                        RequestAd(ad, adObject);
                    }
                    else
                    {
                        if (debugging)
                            Debug.Log("No ad definition returned from server, using backup ad.");

                        manager.SendBackupAd(adObject, format);
                    }
                }
                else
                {
                    if (debugging)
                        Debug.LogWarning("AdAnywhereManager: Error requesting ad definition: " + www.error);
                }
            }
        }
    }

    /// <summary>
    /// Sends the cached copy at once if the id is known; otherwise it queues the request. A
    /// destroyed or missing delegate is dropped before anything is queued.
    /// </summary>
    public void RequestAd(AA_AdInfo adToRetrieve, GameObject adDelgate)
    {
        if (!adDelgate) return;

        AA_AdInfo cachedAd = AdFromCache(adToRetrieve);
        if (cachedAd != null)
        {
            adDelgate.SendMessage("AA_AdLoaded", cachedAd, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            adRequests.Enqueue(new AdRequest(adToRetrieve, adDelgate));

            // Only a request made while no worker runs starts the worker coroutine; later ones are
            // drained by that same loop, so a single load runs at a time.
            if (!processingRequests)
            {
                StartCoroutine(ProcessAdRequest());
            }
        }
    }

    /// <summary>
    /// The loop runs until the queue is empty and only then clears the flag, so a request queued
    /// while this coroutine is suspended on a download is still served by the same loop.
    /// </summary>
    private IEnumerator ProcessAdRequest(bool skipCacheCheck = false)
    {
        processingRequests = true;
        while (adRequests.Count > 0)
        {
            AdRequest request = adRequests.Dequeue();

            // Checked again here because an earlier request in the queue may have loaded the same
            // id while this one waited.
            AA_AdInfo adToReturn = AdFromCache(request.ad);
            if (adToReturn != null)
            {
                // The delegate can be destroyed during the waits; the Unity null check skips the
                // message then.
                if (request.adDelegate) request.adDelegate.SendMessage("AA_AdLoaded", adToReturn, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                //First we check for file
                WWW www = null;
                if (!runningOnWebPlayer)
                {
                    // Uses the same "AA_Ad<id>.png" name that SaveAdToFile writes.
                    string url = TBUtilities.GetFilePathWWW("AA_Ad" + request.ad.id + ".png");

                    if (debugging)
                        Debug.Log("Attempting Load From File: " + url);

                    www = new WWW(url);

                    yield return www;

                    //Successfully loaded image
                    if (www.error == null)
                    {
                        if (debugging)
                            Debug.Log("AdAnywhereAdCache: Successfully loaded image: " + url);

                        request.ad.texture = www.texture;

                        adCache.Add(request.ad);
                        if (request.adDelegate) request.adDelegate.SendMessage("AA_AdLoaded", request.ad, SendMessageOptions.DontRequireReceiver);
                    }
                }

                //If we're running as a web player, or we couldn't load the image from the file, attempt to download it
                if (runningOnWebPlayer || www.error != null)
                {
                    if (!runningOnWebPlayer && debugging)
                        Debug.Log("Couldn't load ad image from file, downloading from internet.  Error: " + www.error);

                    WWW www2 = new WWW(request.ad.imageURL);

                    yield return www2;

                    //Successfully downloaded image
                    if (www2.error == null)
                    {
                        //If the image is 9 pixels wide or less, it's probably a 1x1 placeholder returned by the server
                        if (www2.texture.width > 9)
                        {
                            if (debugging)
                                Debug.Log("AdAnywhereAdCache: Successfully downloaded image: " + request.ad.imageURL);

                            request.ad.texture = www2.texture;

                            // Saved before being cached so a later run can load it from the local
                            // file instead of the network.
                            SaveAdToFile(request.ad);
                            adCache.Add(request.ad);
                            if (request.adDelegate) request.adDelegate.SendMessage("AA_AdLoaded", request.ad, SendMessageOptions.DontRequireReceiver);
                        }
                        else
                        {
                            if (debugging)
                                Debug.Log("AdAnywhereAdCache: Could not download image. Error: " + www2.error);
                        }
                    }
                    else
                    {
                        if (debugging)
                            Debug.Log("AdAnywhereAdCache: Couldn't download from url: " + www2.error);
                    }
                    // Both requests are disposed by hand here because they are not in a using
                    // block.
                    www2.Dispose();
                }
                if (www != null) www.Dispose();
            }
        }
        processingRequests = false;
    }

    // Returns the AA_Ad from the cache if it exists
    private AA_AdInfo AdFromCache(AA_AdInfo ad)
    {
        // GetAdIndex returns -1 for an unknown id, which becomes null here.
        int index = GetAdIndex(ad.id);

        if (index >= 0)
            return adCache[index];
        else
            return null;
    }

    /// <summary>
    /// Pairs the ad to load with the GameObject that should receive the "AA_AdLoaded" message.
    /// </summary>
    private class AdRequest
    {
        public AA_AdInfo ad;
        public GameObject adDelegate;

        public AdRequest(AA_AdInfo ad, GameObject adDelegate)
        {
            this.ad = ad;
            this.adDelegate = adDelegate;
        }
    }

    /// <summary>
    /// Encodes the loaded texture as PNG and writes it under the user data path, replacing any
    /// earlier file for the same id.
    /// </summary>
    private void SaveAdToFile(AA_AdInfo ad)
    {
        //Save File as PNG
        byte[] bytes = ad.texture.EncodeToPNG();
        string filename = "AA_Ad" + ad.id + ".png";

        if (debugging)
            Debug.Log("Saving Ad to file: " + TBUtilities.GetUserDataPath(filename));

        System.IO.File.WriteAllBytes(TBUtilities.GetUserDataPath(filename), bytes);
    }

    /// <summary>
    /// Parses the server reply into an AA_AdInfo without a texture. An empty reply, a reply with no
    /// "id" key, or any exception while parsing or casting gives null, which the caller treats as
    /// no ad. Such exceptions include a value that is not a string or a reply that is not a JSON
    /// object.
    /// </summary>
    private AA_AdInfo ReadResults(string rawJson, GameObject adObject)
    {
        if (rawJson == string.Empty)
            return null;
        try
        {
            AA_AdInfo ad = new AA_AdInfo();

            var dict = AA_MiniJSON.Json.Deserialize(rawJson) as IDictionary;

            if (dict.Contains("id"))
            {
                string adID = (string) dict["id"];
                string adIMG = (string) dict["imageURL"];
                string adURL = (string) dict["linkURL"];

                int tmpID;
                // The id arrives as a string; if it does not parse, TryParse leaves 0 and the ad
                // keeps id 0.
                int.TryParse(adID, out tmpID);
                ad.id = tmpID;
                ad.imageURL = adIMG;
                ad.linkURL = adURL;
                return ad;
            }
            else
                return null;
        }
        catch (System.Exception ex)
        {
            if (debugging)
                Debug.LogWarning("Exception while reading JSON response: " + ex.ToString());
            return null;
        }
    }

    /// <summary>
    /// Linear search by id; returns -1 when no cached ad has that id, which callers test with &gt;=
    /// 0.
    /// </summary>
    public int GetAdIndex(int adID)
    {
        return adCache.FindIndex(ad => ad.id == adID);
    }
}
