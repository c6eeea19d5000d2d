// Stand-in for the app-key plug-in (AppKeyManager): app keys are supported, and every check answers
// half a second later (the plug-in asks the app-key app and hears back), through the don't-allow event. No key, setting or environment variable changes that; only a
// test's own call to AllowForTest makes the next answers allow.
using System;
using UnityEngine;

public static class AppKeyManager
{
	public enum DontAllowReasons { AppKeyNotInstalled, AppKeyNotActivated, AppKeyExpired }

	public static event Action appKeyAllowEvent;
	public static event Action<DontAllowReasons> appKeyDontAllowEvent;

	static bool allowedByTest;

	/// <summary>For tests only: makes the following checks answer allow (true) or don't-allow (false).</summary>
	public static void AllowForTest(bool allow) { allowedByTest = allow; }

	public static bool IsAppKeySupported() { return true; }

	public static void CheckAppKey()
	{
		new GameObject("AppKeyAnswer").AddComponent<Answer>();
	}

	/// <summary>The wizard would guide the player to the app key for the named content; here it only answers.</summary>
	public static void CheckAppKeyWithWizard(string contentName)
	{
		Debug.Log("AppKeyManager: wizard shown for '" + contentName + "'");
		CheckAppKey();
	}

	/// <summary>Delivers one check's answer half a second after it was asked, then goes.</summary>
	class Answer : MonoBehaviour
	{
		float due = Time.realtimeSinceStartup + 0.5f;

		void Update()
		{
			if (Time.realtimeSinceStartup < due) return;
			Destroy(gameObject);
			if (allowedByTest)
			{
				Debug.Log("AppKeyManager: allow");
				if (appKeyAllowEvent != null) appKeyAllowEvent();
				return;
			}
			Debug.Log("AppKeyManager: don't allow (" + DontAllowReasons.AppKeyNotInstalled + ")");
			if (appKeyDontAllowEvent != null) appKeyDontAllowEvent(DontAllowReasons.AppKeyNotInstalled);
		}
	}
}
