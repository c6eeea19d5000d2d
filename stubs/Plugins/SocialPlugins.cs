// Stand-in for the Android social plug-ins (FacebookAndroid, TwitterAndroid, EtceteraAndroid): a sign-in
// stand-in where login() opens a session at once; a post, tweet or e-mail is logged with its text and
// kept in a list (for the host and tests). No network service is called.
using System.Collections.Generic;
using UnityEngine;

public static class FacebookAndroid
{
	public static readonly List<string> posts = new List<string>();
	static bool sessionOpen;

	public static void init()
	{
		Debug.Log("Facebook: initialized");
	}

	public static bool isSessionValid() { return sessionOpen; }

	public static void login()
	{
		sessionOpen = true;
		Debug.Log("Facebook: session opened");
	}

	public static void logout()
	{
		sessionOpen = false;
		Debug.Log("Facebook: logged out");
	}

	/// <summary>Posts the fields (link, name, picture, caption, message ...) to the player's feed; needs a session.</summary>
	public static void postToFeed(Dictionary<string, string> fields)
	{
		var parts = new List<string>();
		foreach (var pair in fields) parts.Add(pair.Key + "=" + pair.Value);
		string text = string.Join(", ", parts);
		if (!isSessionValid())
		{
			Debug.Log("Facebook: post failed, no session (" + text + ")");
			return;
		}
		posts.Add(text);
		Debug.Log("Facebook: posted (" + text + ")");
	}
}

public static class TwitterAndroid
{
	public static readonly List<string> tweets = new List<string>();
	static bool loggedIn;
	public const string userName = "player";

	public static void init(string consumerKey, string consumerSecret)
	{
		Debug.Log("Twitter: initialized");
	}

	public static bool isLoggedIn() { return loggedIn; }

	public static void login()
	{
		loggedIn = true;
		Debug.Log("Twitter: logged in as " + userName);
	}

	public static void logout()
	{
		loggedIn = false;
		Debug.Log("Twitter: logged out");
	}

	/// <summary>Tweets the text; needs a login.</summary>
	public static void postUpdate(string status)
	{
		if (!isLoggedIn())
		{
			Debug.Log("Twitter: tweet failed, not logged in: " + status);
			return;
		}
		tweets.Add(status);
		Debug.Log("Twitter: tweeted: " + status);
	}
}

public static class EtceteraAndroid
{
	public static readonly List<string> emails = new List<string>();

	/// <summary>Opens the device's e-mail composer filled in with these values.</summary>
	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		emails.Add(text);
		Debug.Log("E-mail composer: to '" + toAddress + "', subject '" + subject + "', text: " + text);
	}
}
