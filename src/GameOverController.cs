/*
 * Runs the end-of-mission screen. OpenGameOver fills the title, gold and bonus labels, records a
 * first-time win, credits the player's saved gold and picks a quote; StartAddUp then animates the
 * collected gold and bonus ticking into the total. The saved gold is credited at once, so the
 * add-up only updates labels from a total captured before the credit. The screen also offers
 * social posts and moves itself off and on screen with Hide and Show.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameOverController : MonoBehaviour {
    public DODGameController gameController;
    public SpriteText title;
    public SpriteText scoreText;
    public SpriteText score;
    public SpriteText gold;
    public SpriteText bonus;
    public SpriteText bonusText;
    public SpriteText totalGold;
    public SpriteText quote;
    public PopupTwitterController twitterPopup;
    
    public UIButton menuButton;
    public UIButton retryButton;
    public GameObject goldIcon;
    public GameObject bonusGoldIcon;
    public GameObject totalGoldIcon;
    public GameObject goldAddUpPrefab;

    /// <summary>
    /// Working copies that AddUpGold drains; OpenGameOver must set them first.
    /// </summary>
    int valueGold;
    int valueBonus;
    int valueTotalGold;

    int goldAddUpStep;

    /// <summary>
    /// Guards OpenGameOver so the screen is filled and gold is credited once.
    /// </summary>
    bool screenShowing = false;
	void Start () {
	    
	}

    public void UpdateGoldText() {
        // The #,0 format groups thousands and shows 0 rather than an empty string.
        totalGold.Text = valueTotalGold.ToString("#,0");
    }

    public void OpenGameOver(bool didPlayerWin) {
        // Slow motion is set on every call, even when the screen is already showing.
        Time.timeScale = .2f;
        if (screenShowing) {
            return;
        }
        screenShowing = true;
        gameObject.animation.Play();
        
        valueGold = gameController.goldPickedUp;
        valueBonus = gameController.bonusGold;
        // Captured before the credit at the end of this method, so the total label starts from the
        // old balance.
        valueTotalGold = DriveOrDie.PlayerMoney;

        gold.Text = valueGold.ToString("#,0");
        bonus.Text = valueBonus.ToString("#,0");
        
        bonusText.gameObject.SetActive(false);
        bonus.gameObject.SetActive(false);

        if (didPlayerWin) {
            QF_GlobalSound.Play(SoundLibrary.Bonus_Medal);

            // Event names take the form MissionEnd, then the two-digit player id and name, then
            // the two-digit mission id, then the outcome, joined by colons; player 3 on mission 7
            // gives 03-Name and 07.
            string playerString = gameController.playerStats.id.ToString("00") + "-" + gameController.playerStats.Name;
            string missionString = DriveOrDie.mission.id.ToString("00");
            GA.API.Design.NewEvent("MissionEnd:" + playerString + ":" + missionString + ":Complete" );

            title.Text = "Mission Complete!";
            retryButton.gameObject.SetActive(false);
            menuButton.transform.localPosition = new Vector3(0, menuButton.transform.localPosition.y, menuButton.transform.localPosition.z);
            menuButton.Text = "Next";

            Debug.Log("MissionBeaten: CurrentBikeInfo.maxMissionBeaten:" + DriveOrDie.CurrentBikeInfo.maxMissionBeaten + ", id:" + DriveOrDie.mission.id); 
            // Only a win on a mission past the best beaten shows the fixed completion bonus and
            // raises and saves the record.
            if (DriveOrDie.CurrentBikeInfo.maxMissionBeaten < DriveOrDie.mission.id){
                bonusText.gameObject.SetActive(true);
                bonus.gameObject.SetActive(true);
                // Replaces the bonus taken from the game controller above.
                valueBonus = DriveOrDie.GetMissionCompleteBonus(DriveOrDie.mission);
                bonus.Text = valueBonus.ToString("#,0");
                DriveOrDie.CurrentBikeInfo.maxMissionBeaten = DriveOrDie.mission.id;
                DriveOrDie.bikeInfoStore.Save();
            }

        } else {
            string playerString = gameController.playerStats.id.ToString("00") + "-" + gameController.playerStats.Name;
            string missionString = DriveOrDie.mission.id.ToString("00");
            GA.API.Design.NewEvent("MissionEnd:" + playerString + ":" + missionString + ":Failed" ); 

            title.Text = "You Died!";
        }
        UpdateGoldText();
        quote.Text = GetRandomQuote();
        //Add Gold
        DriveOrDie.PlayerMoney += valueGold + valueBonus;
    }

    public void StartAddUp() {
        StartCoroutine(AddUpGold());
    }

    void SpawnGoldAddUpPrefab(GameObject startParent, GameObject endParent) {
        GameObject newObj = Instantiate(goldAddUpPrefab) as GameObject;
        // Parenting to the start icon with zero local position puts the object on that icon; the
        // second reparent keeps that world position.
        newObj.transform.parent = startParent.transform;
        newObj.transform.localPosition = Vector3.zero;
        
        newObj.transform.parent = endParent.transform;
        UIPanel panel = newObj.GetComponent<UIPanel>();
        panel.BringIn();
    }

    IEnumerator AddUpGold() {        
        // WaitForSeconds runs on scaled time, so with timeScale at 0.2 each 0.02 s wait lasts
        // about 0.1 s of real time.
        float timeStep = .02f;
        goldAddUpStep = 5;
        while(valueGold > 0) {
            //Add gold and update text
            if (valueGold > goldAddUpStep) {
                valueGold -= goldAddUpStep;
                valueTotalGold += goldAddUpStep;
            } else {
                valueTotalGold += valueGold;
                valueGold = 0;
            }
            QF_GlobalSound.Play(SoundLibrary.Bonus_Coin);
            SpawnGoldAddUpPrefab(goldIcon, totalGoldIcon);
            UpdateGoldText();
            yield return new WaitForSeconds(timeStep);
            // Each tick gets 1% shorter, so long counts speed up.
            timeStep *= .99f;
        }

        yield return new WaitForSeconds(timeStep*10);

        timeStep = .01f;
        // The bonus drains in larger steps of 10, with a shorter starting wait.
        goldAddUpStep = 10;
        while(valueBonus > 0) {
            //Add gold and update text
            if (valueBonus > goldAddUpStep) {
                valueBonus -= goldAddUpStep;
                valueTotalGold += goldAddUpStep;
            } else {
                valueTotalGold += valueBonus;
                valueBonus = 0;
            }
            QF_GlobalSound.Play(SoundLibrary.Bonus_Coin);
            SpawnGoldAddUpPrefab(bonusGoldIcon, totalGoldIcon);                
            UpdateGoldText();
            yield return new WaitForSeconds(timeStep);
            timeStep *= .99f;
        }

        yield return new WaitForSeconds(.15f);
        timeStep = .008f;
        yield return null;
    }

    public string GetRandomQuote() {
        // The upper bound is exclusive for ints, so values 0 to 9 each pick one of the ten cases
        // with equal chance.
        int quoteNumber = Random.Range(0, 10);
        switch (quoteNumber) {
            case 0: return "I love to travel, but hate to arrive.  ~Albert Einstein";
            case 1: return "Faithless is he that says farewell when the road darkens.  -J R R Tolkein";
            case 2: return "We had longer ways to go. But no matter, the road is life. -Jack Kerouac";
            case 3: return "Our Nature lies in movement; complete calm is death. -Blaise Pascal.";
            case 4: return "For my part, I travel not to go anywhere, but to go.  -Robert Louis Stevenson";
            case 5: return "Do not follow where the path may lead. Go instead where there is no path and leave a trail. -Ralph Waldo Emerson ";
            case 6: return "It is good to have an end to journey towards; but it is the journey that matters in the end.  -Ursula K. Le Guin";
            case 7: return "He who would travel happily must travel light.  -Count Antoine de Saint-Exupery";
            case 8: return "Out on the edge you see all kinds of things you can't see from the center.  -Kurt Vonnegut";
            case 9: return "A good traveler has no fixed plans and is not intent on arriving.  -Lao Tzu";
            default: return "I drive way too fast to worry about cholesterol.  -Author Unknown";
        }
    }

    public void ClickedFacebook() {
        GA.API.Design.NewEvent("Social:Facebook:GameOverPost:Clicked" ); 
        FacebookAndroid.init();
        // With no valid session this only starts a login; no post is made in this call.
        if (FacebookAndroid.isSessionValid()) {
            PostFacebook();
            
        } else {
            FacebookAndroid.login();
        
        }
    }

    public void ClickedTwitter() {
        
        GA.API.Design.NewEvent("Social:Twitter:GameOverPost:Clicked" ); 
        TwitterAndroid.init("YOUR_TWITTER_CONSUMER_KEY","YOUR_TWITTER_CONSUMER_SECRET");
        TBSocialInterface.PostToTwitter("I just beat a mission in Battle Bikes: Ride or Die! Download it, free! http://goo.gl/Xngrs", "http://www.gamestudio.example/StudioAds/images/BattleBikesIcon256.png");
        
    }

    private void PostFacebook() {
        Dictionary<string, string> dict;
        dict = new Dictionary<string, string>();
        dict.Add("link", "http://goo.gl/E4epy");
        dict.Add("name", "BattleBikes: Ride or Die");
        dict.Add("picture", "http://www.gamestudio.example/StudioAds/images/BattleBikesIcon256.jpg");
        dict.Add("caption", "I just beat a mission in Battle Bikes: Ride or Die! Download it, free!");
        TBSocialInterface.PostToFacebook(dict);
    }

    public void Hide() {
        Debug.Log("Hiding Game Over Screen");
        // Hide and Show move the screen by the same 1000 units in local space in opposite
        // directions, so they must be paired; two Hides leave it 2000 off.
        transform.Translate(1000, 0, 0);
    }

    public void Show() {
        transform.Translate(-1000, 0, 0);
    }
}
