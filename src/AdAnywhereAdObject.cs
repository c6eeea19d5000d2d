/*
 * Displays an ad on its GameObject and asks an AdAnywhereManager for ads, optionally on a
 * repeating timer. The manager or cache answers by sending "AA_AdLoaded" to this GameObject, which
 * records the click URL and puts the texture on the renderer or GUITexture. RefreshAd enforces at
 * least ten seconds between its own requests.
 */
using UnityEngine;
using System.Collections;

public class AdAnywhereAdObject : MonoBehaviour
{
    public bool searchForAdManager;
    public AA_AdFormat adDisplaySize;
    public AdAnywhereManager adManager;
    public string adManagerName = "AdAnywhereManager";

    private bool debugging;

    public bool autoRefresh; 
    public float refreshTime = 45f; 
    private float lastAdRefresh;

    /// <summary>
    /// Floor for both the refresh interval and the gap between RefreshAd calls.
    /// </summary>
    private float minimumRefreshTime = 10f;

    public string url;

    private void Start()
    {
        if (searchForAdManager)
        {
            GameObject managerObject = GameObject.Find(adManagerName);
            adManager = managerObject.GetComponent<AdAnywhereManager>();
        }

        // An interval below the floor is raised to just above it (5 becomes 11 seconds), so timer
        // refreshes are not rejected by RefreshAd's throttle.
        if (refreshTime < minimumRefreshTime)
        {
            refreshTime = minimumRefreshTime + 1f; //Little bit more.
        }

        if (adManager)
        {
            // Without autoRefresh no ad is requested here; RefreshAd must be called from
            // elsewhere.
            if (autoRefresh)
            {
                //Request first ad.
                adManager.RequestAd(this.gameObject, adDisplaySize);
                //Start Refresh Timer.
                StartCoroutine(RefreshCountdown());
            }
        }
        else
        {
            Debug.Log("AdAnywhereAdObject Error: AdManager Not Found.");
        }
    }

    IEnumerator RefreshCountdown()
    {
        // The first wait is a random fraction of the interval, 0 to 45 seconds with the default,
        // so several ad objects do not all refresh together.
        yield return new WaitForSeconds(Random.value * refreshTime);
        while (true)
        {
            RefreshAd();
            yield return new WaitForSeconds(refreshTime);
        }
    }

    //Public method so developers can refresh ad.
    public void RefreshAd()
    {
        if (debugging)
        {
            Debug.Log("AdAnywhereAdObject::RefreshAd(): Requesting a new ad...");
        }

        //Have we refreshed within the minimum refresh time?
        if (Time.time >= lastAdRefresh + minimumRefreshTime || lastAdRefresh == 0f)
        {
            //No, it's ok. Refresh
            lastAdRefresh = Time.time;

            adManager.RequestAd(this.gameObject, adDisplaySize);
        }
        else
        {
            //Yes, this is too soon!
            Debug.LogWarning("AdAnywhereAdObject::RefreshAd(): Too many ad requests, please slow down the request rate.");
        }
    }

    /// <summary>
    /// Only the two listed formats resize the GUITexture; other formats leave its pixel inset
    /// unchanged.
    /// </summary>
    void ResizeGUITexture(UnityEngine.GUITexture guiTex)
    {
        switch (adDisplaySize)
        {
            case AA_AdFormat.Banner300x250:
                guiTex.pixelInset = new Rect(0, 0, 300, 250);
                break;
            case AA_AdFormat.Banner320x50:
                guiTex.pixelInset = new Rect(0, 0, 320, 50);
                break;
        }
    }

    public void Clicked()
    {
        Application.OpenURL(url);
    }

    /// <summary>
    /// Receives the "AA_AdLoaded" message sent by the manager and cache; a backup ad arrives here
    /// with id 0.
    /// </summary>
    public void AA_AdLoaded(AA_AdInfo ad)
    {
        if (debugging)
            Debug.Log("AdAnywhereAdObject: Ad " + ad.id + " was retrieved!");

        url = ad.linkURL;

        if (this.gameObject.renderer)
        {
            this.gameObject.renderer.material.mainTexture = ad.texture;
        }
        if (this.guiTexture)
        {
            this.guiTexture.texture = ad.texture;
            ResizeGUITexture(this.guiTexture);
        }
    }
}
