using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AA_MiniJSON;

/// <summary>
/// Leaderboard client of the studio's web API: the list of boards (kept for the next start), the
/// player's anonymous name, the device id, and the score rows per board and mode.
/// </summary>
public sealed class GameAnywhere : MonoBehaviour
{
	public delegate void LeaderboardListDelegate(List<GA_Leaderboard> leaderboards, List<string> errors);
	public delegate void ScoreListDelegate(List<GA_Score> scores, List<string> errors);
	public delegate void NameChangeDelegate(string newName, bool success);

	public static bool debugging = false;

	private static int api = 1;

	private static string leaderboardListURL = "http://api.adserver.example/GameAnywhere/api/GA_GetLeaderboards.php?apiKey={0}&appID={1}&platformID={2}&version={3}&api={4}";
	private static string scoresURL = "http://api.adserver.example/GameAnywhere/api/GA_GetScores.php?apiKey={0}&appID={1}&platformID={2}&version={3}&api={4}&leaderboardID={5}&deviceID={6}&mode={7}";
	private static string setNameURL = "http://api.adserver.example/GameAnywhere/api/GA_SetAnonymousName.php?apiKey={0}&appID={1}&platformID={2}&version={3}&api={4}&deviceID={5}&name={6}";

	private static string connectionError = "Could not contact server, check internet connection.";

	private const string leaderboardsKey = "GameAnywhere_Leaderboards";
	private const string playerNameKey = "GameAnywhere_PlayerName";
	private const string deviceIDKey = "GameAnywhere_DeviceID";

	private static GameAnywhere _instance;
	private static List<GA_Leaderboard> _leaderboards = new List<GA_Leaderboard>();
	// Rows per board id and mode ("3|1"); kept until ClearScoreCache or a new instance.
	private static Dictionary<string, List<GA_Score>> scoreCache = new Dictionary<string, List<GA_Score>>();
	// The newest request per callback: an older answer that comes later is dropped, so a screen shows
	// the board and mode it asked for last.
	private static Dictionary<ScoreListDelegate, int> newestRequest = new Dictionary<ScoreListDelegate, int>();
	private static int requestCount;

	/// <summary>
	/// Created on first use on a GameObject of its own; a new instance (a new scene) starts from the
	/// board list saved by the last successful fetch and an empty score cache.
	/// </summary>
	private static GameAnywhere Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject gameObject = new GameObject("GameAnywhere");
				_instance = gameObject.AddComponent<GameAnywhere>();
				LoadLeaderboards();
				scoreCache.Clear();
			}
			return _instance;
		}
	}

	public static List<GA_Leaderboard> leaderboards
	{
		get
		{
			GameAnywhere touch = Instance;
			return _leaderboards;
		}
	}

	/// <summary>
	/// Empty until a name has been accepted by the server.
	/// </summary>
	public static string PlayerName
	{
		get { return PlayerPrefs.GetString(playerNameKey); }
	}

	/// <summary>
	/// Made once on first use and kept, so the server knows this device's rows.
	/// </summary>
	public static string DeviceID
	{
		get
		{
			string id = PlayerPrefs.GetString(deviceIDKey);
			if (id == string.Empty)
			{
				id = Guid.NewGuid().ToString("N");
				PlayerPrefs.SetString(deviceIDKey, id);
			}
			return id;
		}
	}

	private static string Url(string format, params object[] extra)
	{
		object[] args = new object[5 + extra.Length];
		args[0] = GameAnywhereVersion.apiKey;
		args[1] = GameAnywhereVersion.appID;
		args[2] = (int)TBUtilities.Platform;
		args[3] = GameAnywhereVersion.version;
		args[4] = api;
		extra.CopyTo(args, 5);
		return String.Format(format, args);
	}

	private static void LoadLeaderboards()
	{
		_leaderboards.Clear();
		string saved = PlayerPrefs.GetString(leaderboardsKey);
		foreach (string line in saved.Split(new char[]{'\n'}, StringSplitOptions.RemoveEmptyEntries))
			_leaderboards.Add(GA_Leaderboard.CreateFromString(line));
	}

	private static void SaveLeaderboards()
	{
		List<string> lines = new List<string>();
		foreach (GA_Leaderboard leaderboard in _leaderboards)
			lines.Add(leaderboard.WriteToString());
		PlayerPrefs.SetString(leaderboardsKey, String.Join("\n", lines.ToArray()));
	}

	/// <summary>
	/// Reads the server's reply: the list under listKey, or its "error" text.
	/// </summary>
	private static IList ReadList(WWW www, string listKey, List<string> errors)
	{
		if (www.error != null)
		{
			if (debugging)
				Debug.LogWarning("GameAnywhere: request failed: " + www.error);
			errors.Add(connectionError);
			return null;
		}
		IDictionary dict = Json.Deserialize(www.text) as IDictionary;
		if (dict != null && dict.Contains("error"))
			errors.Add(dict["error"] as string);
		else if (dict != null && dict[listKey] is IList)
			return (IList)dict[listKey];
		else
		{
			if (debugging)
				Debug.LogWarning("GameAnywhere: bad reply: " + www.text);
			errors.Add("The server sent a reply that could not be read.");
		}
		return null;
	}

	/// <summary>
	/// Fetches the boards; on success they replace the held list and are saved for the next start,
	/// on failure the held list stays. The callback may be null.
	/// </summary>
	public static void RetrieveLeaderboardList(LeaderboardListDelegate callback)
	{
		Instance.StartCoroutine(Instance.RetrieveLeaderboardListAsync(callback));
	}

	private IEnumerator RetrieveLeaderboardListAsync(LeaderboardListDelegate callback)
	{
		WWW www = new WWW(Url(leaderboardListURL));
		yield return www;

		List<string> errors = new List<string>();
		IList list = ReadList(www, "leaderboards", errors);
		if (list != null)
		{
			_leaderboards.Clear();
			foreach (object item in list)
				_leaderboards.Add(GA_Leaderboard.LeaderboardFromDictionary((IDictionary)item));
			SaveLeaderboards();
		}

		if (callback != null)
			callback(list != null ? _leaderboards : null, list != null ? null : errors);
	}

	/// <summary>
	/// Hands the rows of the board at leaderboardIndex (in leaderboards) to the callback: the Top 10,
	/// or the rows around the player's own score. The board list is fetched first when it is too short.
	/// </summary>
	public static void RetrieveScores(int leaderboardIndex, bool topTen, ScoreListDelegate callback)
	{
		newestRequest[callback] = ++requestCount;
		Instance.StartCoroutine(Instance.RetrieveScoresAsync(leaderboardIndex, topTen, callback, requestCount));
	}

	private static void AnswerScores(ScoreListDelegate callback, int request, List<GA_Score> scores, List<string> errors)
	{
		if (newestRequest[callback] == request)
			callback(scores, errors);
	}

	private IEnumerator RetrieveScoresAsync(int leaderboardIndex, bool topTen, ScoreListDelegate callback, int request)
	{
		if (leaderboardIndex >= _leaderboards.Count)
			yield return StartCoroutine(RetrieveLeaderboardListAsync(null));

		List<string> errors = new List<string>();
		if (leaderboardIndex >= _leaderboards.Count)
		{
			errors.Add(_leaderboards.Count == 0 ? connectionError : "No such leaderboard.");
			AnswerScores(callback, request, null, errors);
			yield break;
		}

		GA_Leaderboard leaderboard = _leaderboards[leaderboardIndex];
		string key = leaderboard.id + "|" + (topTen ? 1 : 0);
		List<GA_Score> scores;
		if (!scoreCache.TryGetValue(key, out scores))
		{
			WWW www = new WWW(Url(scoresURL, leaderboard.id, WWW.EscapeURL(DeviceID), topTen ? 1 : 0));
			yield return www;

			IList list = ReadList(www, "scores", errors);
			if (list == null)
			{
				AnswerScores(callback, request, null, errors);
				yield break;
			}
			scores = new List<GA_Score>();
			foreach (object item in list)
				scores.Add(GA_Score.ScoreFromDictionary((IDictionary)item));
			scoreCache[key] = scores;
		}
		AnswerScores(callback, request, scores, null);
	}

	public static void ClearScoreCache()
	{
		scoreCache.Clear();
	}

	/// <summary>
	/// Asks the server to use name for this device; PlayerName changes only when it agrees. The
	/// callback (may be null) gets the name now in use and whether the change was made.
	/// </summary>
	public static void SetAnonymousName(string name, NameChangeDelegate callback)
	{
		Instance.StartCoroutine(Instance.SetAnonymousNameAsync(name, callback));
	}

	private IEnumerator SetAnonymousNameAsync(string name, NameChangeDelegate callback)
	{
		WWW www = new WWW(Url(setNameURL, WWW.EscapeURL(DeviceID), WWW.EscapeURL(name)));
		yield return www;

		bool success = false;
		if (www.error == null)
		{
			IDictionary dict = Json.Deserialize(www.text) as IDictionary;
			if (dict != null && dict["name"] is string)
			{
				PlayerPrefs.SetString(playerNameKey, (string)dict["name"]);
				ClearScoreCache();
				success = true;
			}
			else if (debugging)
				Debug.LogWarning("GameAnywhere: name not set: " + www.text);
		}
		else if (debugging)
			Debug.LogWarning("GameAnywhere: name request failed: " + www.error);

		if (callback != null)
			callback(PlayerName, success);
	}
}
