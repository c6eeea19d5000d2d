/*
 * Shows one announcement ad per calendar day in a panel. Start skips the request if the stored
 * "lastAnnouncement" time falls on today's date; otherwise it asks the manager for an ad and notes
 * the request time. When "AA_AdLoaded" arrives within maxWaitTime, the texture is scaled to the
 * screen, the day is recorded, the panel is brought in and an exposure event is logged. The
 * confirm button opens the link and the cancel button dismisses the panel.
 */
using UnityEngine;

public class AdAnywhereAnnouncement : MonoBehaviour
{
    public AA_AdFormat adDisplaySize;
    public AdAnywhereManager adManager;

    public UIPanel adPanel;

    public bool debugging;

    public float maxWaitTime = 5f;

    string url;

    float requestTime = 0;

    AA_AdInfo displayedAd;

    private void Start()
    {
        if (PlayerPrefs.HasKey ("lastAnnouncement")) {
            // The stored value is DateTime.ToBinary written as a string, turned back into a
            // DateTime here.
            long tempticks = System.Convert.ToInt64 (PlayerPrefs.GetString ("lastAnnouncement"));
            System.DateTime dtLastPlayed = System.DateTime.FromBinary (tempticks);
            // Compares dates only, so an announcement shown late yesterday does not block one
            // today.
            if (dtLastPlayed.Date.Equals(System.DateTime.Now.Date)) {
                if(debugging)
                    Debug.Log ("Less than a day has passed since last announcement, skipping announcement display");
                return;
            }
        }

        displayedAd = null;
        if (adManager)
        {
            if(debugging)
                Debug.Log ("Sending ad request");
            adManager.RequestAd(this.gameObject, adDisplaySize);
            requestTime = Time.time;
        }
        else
        {
            Debug.Log("AdAnywhereAdObject Error: AdManager Not Found.");
        }
    }

    public void AA_AdLoaded(AA_AdInfo ad)
    {
        if(debugging)
            Debug.Log ("Retrieved ad '" + ad.id + "' in " + (Time.time - requestTime) + " seconds");

        // Late arrivals are ignored entirely, so lastAnnouncement is not written and the next
        // start tries again.
        if (Time.time > requestTime + maxWaitTime) {
            if(debugging)
                Debug.Log ("Add took more than " + maxWaitTime + " seconds to download, skipping ad display");
            return;
        }

        url = ad.linkURL;
        displayedAd = ad;

        if (this.gameObject.renderer)
        {
            this.gameObject.renderer.material.mainTexture = ad.texture;
            //setup scale
            float scale = 1.0f - (1.5f - ((float)Screen.width / (float)Screen.height));
            if(scale > 1.0f)
                scale = 1.0f;
            transform.localScale = new Vector3(15*scale, 1f, 10*scale);
            // Recorded only after an ad is actually shown, so a failed or late ad does not use up
            // the day.
            PlayerPrefs.SetString("lastAnnouncement", System.DateTime.Now.ToBinary().ToString());

            adPanel.BringIn();
            GA.API.Design.NewEvent("Ads:Exposures:" + adDisplaySize.ToString() + ":" + displayedAd.id);
        } 
        else 
        {
            Debug.LogWarning("GameObject has no renderer!");
        }
    }

    private void ConfirmButton()
    {
        // Relies on displayedAd and url having been set by AA_AdLoaded.
        GA.API.Design.NewEvent("Ads:Clicked:" + adDisplaySize.ToString() + ":" + displayedAd.id);
        Application.OpenURL(url);
    }

    private void CancelButton()
    {
        adPanel.Dismiss();
    }
}
