/*
 * Drives the game's online features end to end: each test loads a scene through TestHost, plays
 * typed commands, then compares what the screen shows, the plug-in fakes and the analytics queue
 * with what the local studio server recorded. The server's lists are read only under
 * StudioServer.Lock, through the small helpers at the top. A count taken before an action marks
 * where that action's events or requests begin. Tests that stop the server or change its data put
 * it back with Restart or Reset, because later tests expect the full data set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Sharing, ads, analytics and leaderboards (and the start-app event) against the studio API stand-in, and their error
/// paths with the server stopped or short of data. Tests that stop or change the server restore it in a finally.
/// </summary>
public class OnlineTests
{
	static List<StudioServer.TrackedEvent> EventsSince(int count)
	{
		// Skips the events recorded before the mark and copies the rest with ToList, so the caller
		// can enumerate them after the lock is released.
		lock (StudioServer.Lock) return StudioServer.Events.Skip(count).ToList();
	}

	/// <summary>
	/// Taken just before an action, this count is the mark that EventsSince skips.
	/// </summary>
	static int EventCount { get { lock (StudioServer.Lock) return StudioServer.Events.Count; } }

	static int RequestsFor(string part)
	{
		// Counts the recorded requests whose text contains the given part, so a test can tell
		// whether a download or call happened between two points.
		lock (StudioServer.Lock) return StudioServer.Requests.Count(r => r.Contains(part));
	}

	static string Link(int adID)
	{
		// Reads the ad's link from the server's own list, so the assertions follow whatever the
		// server serves instead of fixed addresses.
		lock (StudioServer.Lock) return StudioServer.Ads.Find(a => a.id == adID).linkURL;
	}

	/// <summary>Starts the server again on its own port after a test stopped it.</summary>
	static void Restart()
	{
		// Reuses the port from the last address, and stores the returned address for the engine's
		// web calls.
		EngineHost.WebAddress = StudioServer.Start(new Uri(StudioServer.Address).Port);
	}

	/// <summary>Loads the menu with the settings the splash scene's initializer gives, then plays the commands.</summary>
	static string Menu(string commands)
	{
		GameAnywhereVersion.appID = 1;
		GameAnywhereVersion.apiKey = "local";
		GameAnywhereVersion.version = 1;
		// Reset so the name-change test can expect exactly one open popup.
		Popup1ButtonController.openPopupCount = 0;
		DriveOrDie.startMenuAtMissionScreen = DriveOrDie.startMenuAtBuyGoldScreen = false;
		TestHost.Load(1);
		// The leading wait gives the menu one second of play before the caller's commands run.
		return TestHost.Play("wait 1\n" + commands);
	}

	static AdAnywhereAdObject Banner { get { return GameObject.Find("AdBanner").GetComponent<AdAnywhereAdObject>(); } }

	static int TextureWidth(string objectName)
	{
		// The texture's width tells which image is on the object: the downloaded 320 and 960 wide
		// images against anything else.
		return ((Texture2D)GameObject.Find(objectName).renderer.material.mainTexture).width;
	}

	static void ForgetAds()
	{
		PlayerPrefs.DeleteKey("lastAnnouncement");
		// With the date stamp and the cached images gone, the next menu load downloads every ad
		// again and shows the announcement.
		foreach (string file in Directory.GetFiles(TestHost.DataFolder, "AA_Ad*.png")) File.Delete(file);
	}

	/// <summary>Puts this device on the first board (no script submits scores); rank 12 of 13 with 500.</summary>
	static void OwnDeviceWithAScore(int score)
	{
		StudioServer.SubmitScore(1, GameAnywhere.DeviceID, score);
	}

	[Fact]
	public void TheStartAppEventReachesTheServerWithTheIdItHandedOut()
	{
		// Removing the stored id makes the splash ask the server for a new one.
		PlayerPrefs.DeleteKey("TrackAnywhere_UniqueID");
		// Cleared so that the appID of 1 on the event must come from the splash initializer.
		GameAnywhereVersion.appID = 0;
		int count = EventCount;
		TestHost.Load(0);
		TestHost.Play("wait 2");
		Assert.Equal("RideOrDie_Menu", EngineHost.CurrentSceneName);
		int id = StudioServer.LastUniqueID;
		Assert.True(id > 0);
		Assert.Equal(id, PlayerPrefs.GetInt("TrackAnywhere_UniqueID"));
		// The first start sends event 1 in Start, before the id's answer is read: it goes with 0, by the script's design.
		StudioServer.TrackedEvent first = EventsSince(count).Single(e => e.eventID == 1 && !e.past);
		Assert.Equal(0, first.uniqueID);
		Assert.Equal(1, first.appID);

		count = EventCount;
		TestHost.Load(0);
		TestHost.Play("wait 2");
		// On the second start the stored id is sent, and the server hands out no new one.
		Assert.Equal(id, EventsSince(count).Single(e => e.eventID == 1 && !e.past).uniqueID);
		Assert.Equal(id, StudioServer.LastUniqueID);
	}

	[Fact]
	public void SharePostsThroughThePlugInsAndTheTweetPopupEditsTheText()
	{
		// Clearing the selection makes the car-select flow start from its default.
		DriveOrDie.playerCarResourceName = DriveOrDie.playerBikeKey = null;
		Menu("tap CarSelectButton\nwait 0.5\ntap SelectCarButton\nwait 0.5\ntap MissionButton\nwait 3");
		// The share buttons must not be on screen during the ride, only once it is over.
		Assert.DoesNotContain("FacebookButton", TestHost.Play("tap PlayButton\nwait 3.2\ntilt 1\nwait 1.5\ntilt 0"));
		TestHost.Play("wait 1");
		// Logged out, so the first tap only has to open a session.
		FacebookAndroid.logout();
		TwitterAndroid.logout();
		int posts = FacebookAndroid.posts.Count, tweets = TwitterAndroid.tweets.Count;

		TestHost.Play("tap FacebookButton");
		Assert.True(FacebookAndroid.isSessionValid());
		// The first tap logs in without posting; only the second tap posts.
		Assert.Equal(posts, FacebookAndroid.posts.Count);
		TestHost.Play("tap FacebookButton");
		Assert.Contains("caption=I just beat a mission", FacebookAndroid.posts.Last());

		string screen = TestHost.Play("tap TwitterButton\nwait 0.5");
		Assert.Contains(": Enter Tweet:", screen);
		Assert.Contains("text TweetCharsLeft: (50)", screen);
		screen = TestHost.Play("type TweetText Riding free");
		// Typing submits the tweet: the remaining-characters count changes with the text, and the
		// typed text is what gets sent.
		Assert.Contains("text TweetCharsLeft: (129)", screen);
		Assert.Equal(tweets + 1, TwitterAndroid.tweets.Count);
		Assert.Equal("Riding free", TwitterAndroid.tweets.Last());

		int emails = EtceteraAndroid.emails.Count;
		// Reloading the menu brings back the screen that has the tell-a-friend button.
		Menu("tap TellFriendButton");
		Assert.Equal(emails + 1, EtceteraAndroid.emails.Count);
		Assert.Contains("motorcycle game", EtceteraAndroid.emails.Last());
	}

	[Fact]
	public void TheServersAdsShowAreCachedOnDiskAndTheAnnouncementOpensItsLink()
	{
		ForgetAds();
		string screen = Menu("");
		// Ad 102 is the banner and ad 103 the announcement.
		Assert.Equal(Link(102), Banner.url);
		Assert.Equal(320, TextureWidth("AdBanner"));
		Assert.Equal(960, TextureWidth("AdAnnouncement"));
		Assert.True(File.Exists(Path.Combine(TestHost.DataFolder, "AA_Ad102.png")));
		Assert.Contains("text AnnouncementOkButton Text: Check it out", screen);
		// Showing an ad queues an analytics event whose id names the ad format and the ad id.
		Assert.Contains(GA_Queue.Items, i => "Ads:Exposures:AnnouncementLandscape960x640:103".Equals(i.Parameters["event_id"]));

		EngineHost.OpenedUrls.Clear();
		TestHost.Play("tap AnnouncementOkButton\ntap AdBanner");
		// The order of the opened links follows the taps: the announcement's link first, then the
		// banner's.
		Assert.Equal(new[] { Link(103), Link(102) }, EngineHost.OpenedUrls);
		screen = TestHost.Play("tap AnnouncementCloseButton");
		Assert.DoesNotContain("AnnouncementOkButton", screen);
	}

	[Fact]
	public void AnAdImageIsLoadedFromDiskTheSecondTime()
	{
		ForgetAds();
		Menu("");
		// At least one, because more than one request may match; the second load must add none,
		// since the image then comes from disk.
		int downloads = RequestsFor("AA_Ad102.png");
		Assert.True(downloads >= 1);
		Menu("");
		Assert.Equal(downloads, RequestsFor("AA_Ad102.png"));
		Assert.Equal(Link(102), Banner.url);
		Assert.Equal(320, TextureWidth("AdBanner"));
	}

	[Fact]
	public void TheAnnouncementShowsAtMostOnceADay()
	{
		ForgetAds();
		Assert.Contains("AnnouncementOkButton", Menu(""));
		// Counts the announcement requests through their format parameter; a second load on the
		// same day must make none.
		int asked = RequestsFor("formatID=3");
		Assert.DoesNotContain("AnnouncementOkButton", Menu(""));
		Assert.Equal(asked, RequestsFor("formatID=3"));

		// The stored time is DateTime.ToBinary as a string; moving it back a day lets the
		// announcement show again.
		PlayerPrefs.SetString("lastAnnouncement", DateTime.Now.AddDays(-1).ToBinary().ToString());
		Assert.Contains("AnnouncementOkButton", Menu(""));
	}

	[Fact]
	public void WithNoServerTheBackupAdsShow()
	{
		ForgetAds();
		// With the server stopped every download fails; the finally starts it again on the same
		// port.
		StudioServer.Stop();
		try
		{
			Menu("");
			Assert.Equal(OnlineScene.BackupBannerLink, Banner.url);
			EngineHost.OpenedUrls.Clear();
			TestHost.Play("tap AnnouncementOkButton");
			Assert.Equal(new[] { OnlineScene.BackupAnnouncementLink }, EngineHost.OpenedUrls);
		}
		finally { Restart(); }
	}

	[Fact]
	public void WithNoAdIdTheBackupBannerShows()
	{
		// With no banner left on the server there is no banner id to load; Reset brings the ads
		// back.
		lock (StudioServer.Lock) StudioServer.Ads.RemoveAll(a => a.format == (int)AA_AdFormat.Banner320x50);
		try
		{
			Menu("");
			Assert.Equal(OnlineScene.BackupBannerLink, Banner.url);
			Assert.Equal(320, TextureWidth("AdBanner"));
		}
		finally { StudioServer.Reset(); }
	}

	[Fact]
	public void EventsGoWithTheIdAFailedOneIsWrittenToDiskAndResentAfterTheNextSuccess()
	{
		string file = Path.Combine(TestHost.DataFolder, "TA_UnsubmittedEvents.txt");
		File.Delete(file);
		TestHost.Load(0);
		TestHost.Play("wait 2");
		int id = PlayerPrefs.GetInt("TrackAnywhere_UniqueID");
		int count = EventCount;
		TrackAnywhere.RegisterEvent(5, 9);
		TestHost.Play("wait 0.2");
		StudioServer.TrackedEvent sent = EventsSince(count).Single(e => !e.past);
		// A live event goes out with the id the splash stored.
		Assert.Equal(new[] { 5, 9, id }, new[] { sent.eventID, sent.eventValue, sent.uniqueID });

		// A start with no server: the start-app event is kept, and written to disk while the menu runs.
		StudioServer.Stop();
		try
		{
			TestHost.Load(0);
			// The wait is long enough for the menu to write the kept event to the file; its line
			// begins with event 1 and value 0.
			TestHost.Play("wait 11");
			Assert.Equal("RideOrDie_Menu", EngineHost.CurrentSceneName);
			Assert.StartsWith("1|0|", File.ReadAllLines(file).Single());
		}
		finally { Restart(); }

		// The next start reads the file (a line added here shows it) and resends both after its first success.
		File.AppendAllLines(file, new[] { "8|4|2013-05-06 07:08:09" });
		count = EventCount;
		TestHost.Load(0);
		TestHost.Play("wait 2");
		// Sorted by event id, because the order of the resent events is not asserted.
		List<StudioServer.TrackedEvent> past = EventsSince(count).Where(e => e.past).OrderBy(e => e.eventID).ToList();
		Assert.Equal(new[] { 1, 8 }, past.Select(e => e.eventID));
		Assert.All(past, e => Assert.Equal(id, e.uniqueID));
		Assert.Equal(new DateTime(2013, 5, 6, 7, 8, 9), past[1].time);
		TestHost.Play("wait 11");
		// After the next wait the file is emptied, since both events were sent.
		Assert.Empty(File.ReadAllLines(file));

		// Design events are queued (the menu's ad exposure); a user event too, taken off again (other tests read event ids).
		Assert.Contains(GA_Queue.Items, i => i.Type == GA_Submit.CategoryType.GA_Event);
		new GA_User().NewUser(GA_User.Gender.Female, 1990, null);
		GA_Queue.Item user = GA_Queue.Items.Last();
		// Taken off the queue at once, so later tests that read the queue see only their own
		// items.
		GA_Queue.Items.Remove(user);
		Assert.Equal(GA_Submit.CategoryType.GA_User, user.Type);
		Assert.Equal("F", user.Parameters["gender"].ToString());
		Assert.Equal("1990", user.Parameters["birth_year"]);
	}

	[Fact]
	public void TheWindowListsTheBoardsAndRowsAndSetsAName()
	{
		string screen = Menu("tap HighScoresButton\nwait 0.5");
		Assert.Contains("gui: " + TBUtilities.productName, screen);
		Assert.Contains("gui: Kills", screen);
		Assert.Contains("gui: 1. Ace", screen);
		Assert.Contains("gui: 12,500 coins", screen);
		// The menu's buttons are hidden while the high-score window is open, and come back once a
		// name has been set.
		Assert.DoesNotContain("CarSelectButton", screen);
		screen = TestHost.Play("click Distance\nwait 0.3");
		Assert.Contains("gui: 1523.40 km", screen);

		TestHost.Play("click Account");
		// The window's text field reads the preset text, so clicking the button submits that name.
		EngineHost.TypedText = "Rider";
		TestHost.Play("click Use this name\nwait 0.5");
		Assert.Equal("Rider", GameAnywhere.PlayerName);
		lock (StudioServer.Lock) Assert.Equal("Rider", StudioServer.Names[GameAnywhere.DeviceID]);
		Assert.Contains("CarSelectButton", TestHost.Play("wait 0.1"));
	}

	[Fact]
	public void TheLeaderboardScreenShowsTheRowsAndRenamesFromTheOwnRow()
	{
		OwnDeviceWithAScore(500);
		try
		{
			string screen = Menu("tap LeaderboardButton\nwait 0.5");
			// The screen shows rows around the device's own rank (12, with 500), so rank 4 is in
			// the view and rank 3 is not.
			Assert.Contains("text ScoreName: 4. Dash", screen);
			Assert.DoesNotContain("text ScoreName: 3. Chopper", screen);
			Assert.Contains("text ScoreValue: 500", screen);
			Assert.Contains("EditNameButton", screen);

			screen = TestHost.Play("tap EditNameButton\nwait 0.5");
			Assert.Contains("text NameChangeMessage: Change Name To:", screen);
			screen = TestHost.Play("type NameChangeText Racer\nwait 0.5");
			Assert.Equal("Racer", GameAnywhere.PlayerName);
			Assert.Contains("text ScoreName: 12. Racer", screen);
			Assert.DoesNotContain("NameChangeMessage", screen);

			screen = TestHost.Play("tap TopTenButton\nwait 0.5");
			Assert.Contains("text ScoreName: 10. Jinx", screen);
			// The top ten stops at rank 10, so the device's own row at rank 12 is left out.
			Assert.DoesNotContain("Racer", screen);
			Assert.DoesNotContain("ScoreName", TestHost.Play("tap LeaderboardBackButton\nwait 0.1"));
		}
		finally { StudioServer.Reset(); }
	}

	[Fact]
	public void WithNoServerTheLeaderboardsShowTheErrorText()
	{
		Menu("");
		StudioServer.Stop();
		try
		{
			string screen = Menu("tap LeaderboardButton\nwait 0.5");
			Assert.Contains("text ErrorMessage Text: Could not contact server, check internet connection.", screen);
			Assert.DoesNotContain("ScoreName", screen);
			screen = TestHost.Play("tap HighScoresButton\nwait 0.5");
			Assert.Contains("gui: Problem connecting to server.", screen);
		}
		finally { Restart(); }
	}

	[Fact]
	public void ANameTheServerRefusesLeavesTheNameAndOkClosesThePopup()
	{
		OwnDeviceWithAScore(500);
		try
		{
			// A second row's name, Ace, is one the server refuses; it answers with the
			// connection-error text.
			Menu("tap LeaderboardButton\nwait 0.5\ntap EditNameButton\nwait 0.5");
			string name = GameAnywhere.PlayerName;
			int asked = RequestsFor("GA_SetAnonymousName.php");
			string screen = TestHost.Play("type NameChangeText Ace\nwait 0.5");
			Assert.Contains("text NameChangeMessage: Could not contact server, check internet connection.", screen);
			Assert.Equal(name, GameAnywhere.PlayerName);
			// The refusal leaves the name as it was and keeps one popup open until OK is tapped.
			Assert.Equal(1, Popup1ButtonController.openPopupCount);

			screen = TestHost.Play("tap NameChangeOkButton\nwait 0.5");
			Assert.DoesNotContain("NameChangeMessage", screen);
			Assert.Equal(0, Popup1ButtonController.openPopupCount);
			// Exactly one name request was made for the refused name.
			Assert.Equal(asked + 1, RequestsFor("GA_SetAnonymousName.php"));
		}
		finally { StudioServer.Reset(); }
	}
}
