/*
 * Tracks whether an app key is unlocked, as a lazily created singleton. Creating the instance
 * subscribes its handlers to AppKeyManager's allow and don't-allow events and requests a check,
 * but only when app keys are supported. Each handler stores the result in a static flag, logs an
 * analytics event and raises statusChanged.
 */
using UnityEngine;

public class AppKeyHelper
{
	protected static AppKeyHelper _instance;
	public static event System.Action<bool> statusChanged;
	
	public AppKeyHelper()
	{
		if(AppKeyManager.IsAppKeySupported())
		{
			AppKeyManager.appKeyAllowEvent += AppKeyAllow;
			AppKeyManager.appKeyDontAllowEvent += AppKeyDontAllow;
			
			AppKeyManager.CheckAppKey();
		}
	}
	
	public static AppKeyHelper Instance
	{
		get
		{
			CreateInstance();
			return _instance;
		}
	}
	
	
	protected static void CreateInstance()
	{
		if(_instance == null)
		{
			_instance = new AppKeyHelper();	
		}
	}
	
	public static void CheckAppKey()
	{
		// Creating the instance first means the handlers are subscribed before the check result
		// arrives.
		CreateInstance();
		
		if(AppKeyManager.IsAppKeySupported())
		{
			AppKeyManager.CheckAppKey();
		}
	}
	
	public void AppKeyAllow()
	{
		appKeyUnlocked = true;
		GA.API.Design.NewEvent("Monetization:AppKey:Active");
		statusChanged(appKeyUnlocked);
	}
	
	public void AppKeyDontAllow(AppKeyManager.DontAllowReasons reason)
	{
		appKeyUnlocked = false;
		GA.API.Design.NewEvent("Monetization:AppKey:Inactive:" + reason.ToString());
		statusChanged(appKeyUnlocked);
	}
	
	public static bool Unlocked
	{
		get
		{
			return appKeyUnlocked;
		}
	}
	
	protected static bool appKeyUnlocked;
}
