// Online settings, links, exit, child lock, analytics, texts and scene loading.
using System.IO;
using UnityEngine;
using Xunit;

public class ServicesTests : SceneTest
{
	/// <summary>
	/// A URL the test expects to fail: launching with it ends with no connection and an error
	/// printed.
	/// </summary>
	private const string Unreachable = "http://127.0.0.1:1/fish/settings.json";

	private static OnlineSettings Online { get { return MonoSingleton<OnlineSettings>.Instance; } }
	private static GameSettings Settings { get { return MonoSingleton<GameSettings>.Instance; } }

	[Fact]
	public void SettingsArePolledFromTheServerCachedAndAnEditArrivesAtTheNextPoll()
	{
		Launch("{\"facebookEnabled\": true, \"unlockVideoTime\": 5}");
		Assert.True(Online.FacebookEnabled && Online.InternetConnection && GameObject.Find("Main Menu/Facebook") != null);
		// The served value is cached in prefs at once, yet the text below still says 3 hours until
		// the next launch.
		Assert.Equal(5, ZPlayerPrefs.GetInt("UnlockVideoTime"));
		Assert.Equal("Watch a video to unlock everything for 3 hours", Settings.WatchVideoString.Value);
		File.WriteAllText(SettingsFile, "{\"facebookEnabled\": false, \"unlockVideoTime\": 5}");
		// Four seconds of frames are not yet a new poll, so the old value stays; Until then waits
		// for the poll that carries the edit.
		Run(4f);
		Assert.True(Online.FacebookEnabled);
		Until(() => !Online.FacebookEnabled);
		Assert.True(GameObject.Find("Main Menu/Facebook") == null);
		Launch("{\"facebookEnabled\": false, \"unlockVideoTime\": 5}");
		// The relaunch reads the cached 5, so the text now says 5 hours.
		Assert.Equal("Watch a video to unlock everything for 5 hours", Settings.WatchVideoString.Value);
	}

	[Fact]
	public void AReplyThatOmitsFieldsWritesTheirDefaults()
	{
		Launch("{\"minSecondsBetweenAds\": 60, \"firstMenuPopup\": false}");
		Assert.Equal(60, Online.MinSecondsBetweenAds.Value);
		File.WriteAllText(SettingsFile, "{}");
		Online.RetryCheckStatus();
		// FirstMenuPopup was false and turns true only when the empty reply is applied, so waiting
		// for it marks that the reply has arrived.
		Until(() => Online.FirstMenuPopup);
		Assert.Equal(180, Online.MinSecondsBetweenAds.Value);
		// Omitted fields are written with their defaults both live and in prefs: 60 becomes 180.
		Assert.Equal(180, ZPlayerPrefs.GetInt("MinSecondsBetweenAds"));
	}

	[Fact]
	public void AFailedRequestKeepsTheCachedValuesAndARetryReconnects()
	{
		Launch("{\"minSecondsBetweenAds\": 60}");
		// A launch given a settings URL waits only for the main menu, since no poll can succeed.
		Launch("{}", Unreachable);
		Until(() => !Online.InternetConnection);
		Assert.True(Printed("ERROR: "));
		Assert.Equal(60, Online.MinSecondsBetweenAds.Value);
		// The cached 60 reaches the ad timing as well as the settings.
		Assert.Equal(60, MonoSingleton<Ads>.Instance.MinSecondsBetweenShowingAd);
		Assert.True(GameObject.Find("Main Menu/No Connection") != null);
		// Pointing both URLs at the settings file lets the retry succeed.
		Online.SettingsUrl = Online.ConnectionCheckUrl = "file://" + SettingsFile;
		Tap("No Connection/Retry");
		Until(() => Online.InternetConnection);
		Run(FrameTime);
		Assert.True(GameObject.Find("Main Menu/No Connection") == null);
		// The file now holds "{}", written by the launch above, so the retry brings back the
		// default of 180.
		Assert.Equal(180, Online.MinSecondsBetweenAds.Value);
	}

	[Fact]
	public void LinksOpenTheStoreFacebookOtherGamesAndWebsites()
	{
		Launch();
		Tap("Rate");
		AnswerGate();
		Tap("Facebook");
		AnswerGate();
		Tap("Wings");
		Tap("Guardians");
		Tap("Duo");
		Tap("Website");
		string[] urls =
		{
			"market://details?id=com.example.aquariumfree",
			"fb://facewebmodal/f?href=http://www.facebook.com/exampleaquarium/",
			"http://www.facebook.com/exampleaquarium/",
			"http://play.google.com/store/apps/details?id=com.example.wingsfree",
			"http://play.google.com/store/apps/details?id=com.example.guardians",
			"http://play.google.com/store/apps/details?id=com.example.duo",
			"https://www.example.com/aquarium",
		};
		// The URLs must appear in tap order; Facebook prints two lines, the app link then the web
		// page. Substring(21) cuts off the 21 characters of "Application.OpenURL: ".
		lock (Engine.Output) Assert.Equal(urls, Engine.Output.FindAll(l => l.StartsWith("Application.OpenURL: ")).ConvertAll(l => l.Substring(21)));
	}

	[Fact]
	public void BackOrTheExitButtonTwiceQuicklyQuitsAndOncePerIntervalDoesNot()
	{
		Launch();
		Engine.KeyUp(KeyCode.Escape);
		Run(1f);
		// One Escape only opens the exit menu.
		Assert.True(Scene.ExitMenu.activeSelf && !Application.quitRequested);
		Engine.KeyUp(KeyCode.Escape);
		Run(0.2f);
		Engine.KeyUp(KeyCode.Escape);
		Run(FrameTime);
		// A second Escape 0.2 seconds after the first quits.
		Assert.True(Application.quitRequested);
		Launch();
		Tap("Exit");
		Assert.False(Application.quitRequested);
		Tap("Exit", FrameTime);
		// Two taps on Exit 0.7 seconds apart do not quit.
		Assert.False(Application.quitRequested);
		Run(3f);
		Tap("Exit", 0.1f);
		Tap("Exit", FrameTime);
		// Two taps 0.1 seconds apart do quit.
		Assert.True(Application.quitRequested);
		Launch();
		Engine.KeyUp(KeyCode.Escape);
		Run(1f);
		// Yes in the exit menu opened by Escape quits at once.
		Tap("Yes");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void TheChildLockIsOnWhileTheAquariumRunsWithoutAdsAndOffWhenItEnds()
	{
		Launch();
		UnityEngine.Purchasing.UnityPurchasing.CompletePurchase("removeads");
		Tap("Play", 1f);
		// With ads removed, Play starts the lock; the test expects two startLock lines by this
		// point and no stopLock until the aquarium exits.
		Assert.Equal(2, Count("KioskActivity.context.startLock()"));
		Assert.False(Printed("stopLock()"));
		Tap("Aquarium/Exit", 1f);
		Assert.True(Printed("KioskActivity.context.stopLock()"));
	}

	[Fact]
	public void EachScreenAndEventIsLoggedOnceAnalyticsRuns()
	{
		Launch();
		var logged = Settings.googleAnalytics.Logged;
		// A launch logs the session start first, then the main menu screen.
		Assert.Equal(new[] { "session start", "screen Main Menu" }, logged.GetRange(0, 2));
		Settings.googleAnalytics.enabled = false;
		Tap("Particles");
		Assert.DoesNotContain("screen Particle Menu", logged);
		Settings.googleAnalytics.enabled = true;
		Run(FrameTime);
		// A screen shown while analytics is off is not dropped: it is logged once analytics runs
		// again and a frame passes.
		Assert.Contains("screen Particle Menu", logged);
		Tap("Back");
		Tap("Play");
		Assert.Contains("screen Aquarium", logged);
		Assert.Contains("event StartGame / BoostPerformance: False", logged);
	}

	[Fact]
	public void TextsAreInTheDefaultLanguageAndSwitchToTheTestLanguage()
	{
		Launch();
		Run(FrameTime);
		Assert.Equal("Welcome to the aquarium", Child(Scene.MainMenu, "Title").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal("Remove ads - $2.99", MonoSingleton<Purchaser>.Instance.RemoveAds.Value);
		Language.SwitchLanguage(Settings.testLanguage);
		Assert.Equal("Buy the full game", Language.Get("BUTTON_TEXT_BUY"));
		// An unknown key comes back unchanged.
		Assert.Equal("NO_SUCH_KEY", Language.Get("NO_SUCH_KEY"));
		Assert.Equal(LanguageCode.EN, LocalizationSettings.GetLanguageEnum("en"));
		Assert.Equal(LanguageCode.EN, LocalizationSettings.GetLanguageEnum("xx"));
		// An unknown language code falls back to EN and prints a message.
		Assert.True(Printed("There is no language: [XX]"));
	}

	[Fact]
	public void ContentScenesLoadAdditivelyOneAtATimeWithTheirEvents()
	{
		Launch();
		var scenes = MonoSingleton<SceneManager>.Instance;
		Assert.True(Printed("SceneManager: load scene 1 (Additive)") && !scenes.IsSceneLoading);
		int begun = 0, loaded = 0;
		// The listeners are added after the launch, so the launch's own load of scene 1 is not
		// counted.
		scenes.OnBeginSceneLoading.AddListener(() => begun++);
		scenes.OnSceneLoaded.AddListener(() => loaded++);
		Tap("Scenes");
		Tap("Scene Grid/1", 1.5f);
		// Choosing scene 2 first unloads scene 1, which keeps one content scene loaded; the counts
		// below show one begin and one loaded event for the switch.
		Assert.True(Printed("SceneManager: unload scene 1") && Printed("SceneManager: load scene 2 (Additive)"));
		Assert.Equal(1, begun);
		Assert.Equal(1, loaded);
	}
}
