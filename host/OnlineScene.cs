using UnityEngine;

/// <summary>
/// The online pieces of the scenes, as the editor holds them (blank placeholder art). Menu: the ad manager
/// ("AdAnywhereManager") with its bundled backup ads, a banner ("AdBanner", tap it for its link), the day's
/// announcement ("AnnouncementPanel": AnnouncementOkButton opens the ad's link, AnnouncementCloseButton), the
/// GameAnywhere high-score window (title "HighScoresButton"; OnGUI captions "Back", "Account", the boards,
/// "My score", "Top 10", "Use this name") and the leaderboard screen (title "LeaderboardButton": MyScoreButton,
/// TopTenButton, rows "ScoreRow(Clone)" / "OwnScoreRow(Clone)" with "EditNameButton", the "NameChangePopup" with
/// "NameChangeText", LeaderboardBackButton). Game: the game over's share buttons and tweet popup (GameScene's).
/// </summary>
public static class OnlineScene
{
	public const string BackupBannerLink = "http://www.gamestudio.example/StudioAds/backup-banner";
	public const string BackupAnnouncementLink = "http://www.gamestudio.example/StudioAds/backup-announcement";

	/// <summary>Adds the ads, the high-score window and the leaderboard screen to the menu; their buttons go on the title.</summary>
	public static void AddToMenu(Transform gui, Transform title, MenuController menu)
	{
		// Ads: a request is answered by the server's ad, or a backup ad of the format when the server has none.
		AdAnywhereManager ads = B.Obj<AdAnywhereManager>("AdAnywhereManager");
		ads.backupAds.Add(new BackupAd { format = AA_AdFormat.Banner320x50, texture = new Texture2D(320, 50), linkURL = BackupBannerLink });
		ads.backupAds.Add(new BackupAd { format = AA_AdFormat.AnnouncementLandscape960x640, texture = new Texture2D(960, 640), linkURL = BackupAnnouncementLink });

		// The banner at the foot of every menu screen; a tap opens its link.
		GameObject banner = B.Obj("AdBanner", gui, new Vector3(0, -45f, 50f));
		B.Add<MeshRenderer>(banner);
		AdAnywhereAdObject bannerAd = B.Add<AdAnywhereAdObject>(banner);
		bannerAd.searchForAdManager = true;
		bannerAd.adDisplaySize = AA_AdFormat.Banner320x50;
		bannerAd.autoRefresh = true;
		UIButton bannerButton = B.Add<UIButton>(banner);
		bannerButton.scriptWithMethodToInvoke = bannerAd;
		bannerButton.methodToInvoke = "Clicked";

		// The announcement: the ad image (the script's renderer) and the panel it brings in with its buttons.
		GameObject image = B.Obj("AdAnnouncement", gui, new Vector3(0, 0, 30f));
		B.Add<MeshRenderer>(image);
		AdAnywhereAnnouncement announcement = B.Add<AdAnywhereAnnouncement>(image);
		announcement.adDisplaySize = AA_AdFormat.AnnouncementLandscape960x640;
		announcement.adManager = ads;
		GameObject panel = B.Obj("AnnouncementPanel", gui, new Vector3(0, -30f, 25f));
		announcement.adPanel = B.Add<UIPanel>(panel);
		B.Button("AnnouncementOkButton", panel.transform, "Check it out", announcement, "ConfirmButton");
		B.Button("AnnouncementCloseButton", panel.transform, "Close", announcement, "CancelButton");
		panel.SetActive(false);

		// The high-score window (OnGUI); while it is open the title and the menu's keys rest, so escape closes it.
		// onMainMenu stays off: the MenuController already quits on escape at the title and goes back elsewhere.
		GameAnywhereGUI window = B.Obj<GameAnywhereGUI>("GameAnywhereGUI");
		window.gameDisplayName = TBUtilities.productName;
		window.DeactivateWhileAnnouncing = new[] { title.gameObject, menu.gameObject };
		B.Button("HighScoresButton", title, "High Scores", window, "OpenHighScores");

		// The leaderboard screen: its button starts ChangeLeaderboard (a message to a coroutine starts it, as in the engine).
		LeaderboardController leaderboard = BuildLeaderboard(gui);
		B.Button("LeaderboardButton", title, "Leaderboard", leaderboard, "ChangeLeaderboard");
	}

	/// <summary>
	/// The high-score screen: its show clip brings the screen's content in (the holder's ShowOkButton), its dismiss
	/// clip takes it away; the content hangs under its Back button, which hides it again.
	/// </summary>
	static LeaderboardController BuildLeaderboard(Transform gui)
	{
		GameObject screen = B.Obj("HighScoreScreen", gui, new Vector3(0, 0, 45f));
		B.Anim(screen, "LeaderboardShow", 0.3f, "ShowOkButton", 0f);
		B.Anim(screen, "LeaderboardDismiss", 0.3f, "HideOkButton", 0.3f);
		Popup1ButtonController holder = B.Add<Popup1ButtonController>(screen);
		UIButton back = B.Button("LeaderboardBackButton", screen.transform, "Back", holder, "HideOkButton");
		holder.okButton = back;
		Transform content = back.transform;

		LeaderboardController leaderboard = B.Add<LeaderboardController>(screen);
		HighScoreScreenController highScores = B.Add<HighScoreScreenController>(screen);
		highScores.leaderboard = leaderboard;
		highScores.instructionText = Text("HighScoresTitle", content, "High Scores");
		highScores.missionScroller = B.Obj<UIScrollList>("HighScoreMissionList", content);
		highScores.missionScroller.viewableArea = new Vector2(20f, 40f);
		leaderboard.myScoreButton = Radio("MyScoreButton", content, "My score");
		leaderboard.topTenButton = Radio("TopTenButton", content, "Top 10");
		leaderboard.myScoreButton.Value = true;
		leaderboard.loadingText = Text("LeaderboardLoading", content, "Loading...");
		leaderboard.scoreScroller = B.Obj<UIScrollList>("ScoreList", content);
		leaderboard.scoreScroller.viewableArea = new Vector2(60f, 30f);
		leaderboard.scorePrefab = Row("ScoreRow", false);
		leaderboard.ownScorePrefab = Row("OwnScoreRow", true);
		leaderboard.nameChangePopup = BuildNameChangePopup(gui);
		back.gameObject.SetActive(false);
		return leaderboard;
	}

	static GameObject Row(string name, bool own)
	{
		GameObject row = EngineHost.Prefab(name);
		B.Add<UIListItem>(row);
		LeaderboardScoreItemController item = own ? B.Add<LeaderboardOwnScoreItemController>(row) : B.Add<LeaderboardScoreItemController>(row);
		item.nameText = Text("ScoreName", row.transform, "");
		item.scoreText = Text("ScoreValue", row.transform, "");
		if (own) ((LeaderboardOwnScoreItemController)item).editButton = B.Button("EditNameButton", row.transform, "Edit name", null, "");
		return row;
	}

	/// <summary>The name entry popup: message and text field sit under OK, so the popup's clips show and hide them.</summary>
	static PopupTextEntryController BuildNameChangePopup(Transform gui)
	{
		GameObject popupObj = B.Obj("NameChangePopup", gui, new Vector3(1000f, 1000f, 1000f));
		B.Add<AudioSource>(popupObj).playOnAwake = false;
		PopupTextEntryController popup = B.Add<PopupTextEntryController>(popupObj);
		UIButton ok = B.Button("NameChangeOkButton", popupObj.transform, "OK", popup, "OkButtonPressed");
		UIButton cancel = B.Button("NameChangeCancelButton", popupObj.transform, "Cancel", popup, "CancelButtonPressed");
		popup.messageText = Text("NameChangeMessage", ok.transform, "");
		popup.textBox = B.Obj<UITextField>("NameChangeText", ok.transform);
		ok.gameObject.SetActive(false);
		cancel.gameObject.SetActive(false);
		B.Anim(popupObj, "OpenPopup", 0.3f, "ShowAllButtons", 0f);
		B.Anim(popupObj, "DismissPopup", 0.3f, "HideAllButtons", 0.3f);
		popup.guiCameraName = "GUICamera";
		popup.okButton = ok;
		popup.cancelButton = cancel;
		popup.openSound = new AudioClip("PopupOpen", 0.3f);
		return popup;
	}

	/// <summary>
	/// The game scene's online part: GameScene already holds the game over's Facebook/Twitter buttons and the tweet
	/// popup; this hands the popup to the game over, and hangs the popup's message, text field and count under its
	/// OK button, so a closed popup shows nothing (its clips show and hide the buttons).
	/// </summary>
	public static void AddToGame(GameOverController gameOver, PopupTwitterController tweet)
	{
		gameOver.twitterPopup = tweet;
		tweet.messageText.transform.parent = tweet.okButton.transform;
		tweet.textBox.transform.parent = tweet.okButton.transform;
		tweet.charsLeftText.transform.parent = tweet.okButton.transform;
	}

	static UIRadioBtn Radio(string name, Transform parent, string text)
	{
		UIRadioBtn radio = B.Obj<UIRadioBtn>(name, parent);
		radio.radioGroup = 7;
		radio.Text = text;
		return radio;
	}

	static SpriteText Text(string name, Transform parent, string text)
	{
		SpriteText sprite = B.Obj<SpriteText>(name, parent);
		sprite.Text = text;
		sprite.characterSize = 3f;
		return sprite;
	}
}
