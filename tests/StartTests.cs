/*
 * Checks that the splash hands over to the menu scene within two seconds, and that values written
 * through DataLibraryPreferences read back with their types intact.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheSplashLoadsTheMenuSceneAndItsTitleScreenShows()
	{
		TestHost.Load(0);
		Assert.Equal("Splash", EngineHost.CurrentSceneName);
		string screen = TestHost.Play("wait 2");
		Assert.Equal("RideOrDie_Menu", EngineHost.CurrentSceneName);
		Assert.Contains("text CarSelectButton Text: Play", screen);
	}

	[Fact]
	public void PreferencesReadBackAsWrittenAfterTheLibraryIsLoadedAgain()
	{
		DataLibraryPreferences.SetInt("test_int", 7);
		DataLibraryPreferences.SetFloat("test_float", 2.5f);
		DataLibraryPreferences.SetString("test_string", "2013-01-01");
		DataLibraryPreferences.SetBool("test_bool", true);

		// A new instance on the same store name must load from disk what the static setters wrote.
		var reloaded = new DataLibrary<object>("PlayerPreferences", 0, true);
		Assert.True(reloaded.Load());
		Assert.Equal(7, (int)reloaded["test_int"]);
		Assert.Equal(2.5f, (float)reloaded["test_float"]);
		Assert.Equal("2013-01-01", (string)reloaded["test_string"]);
		Assert.True((bool)reloaded["test_bool"]);
	}
}
