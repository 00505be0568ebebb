// The free edition, through the example's scene and the stand-ins of the services.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class FreeEditionTests : SceneTest
{
	private static GameSettings Settings { get { return MonoSingleton<GameSettings>.Instance; } }

	/// <summary>
	/// Classifies the first count buttons of a grid by the action component each carries:
	/// SetSelectAction gives "free", else SetUnlockableAction gives "unlockable", else "locked". A
	/// button with both counts as free because that check comes first. Item uses Single, so a
	/// missing or duplicated index throws instead of returning a kind.
	/// </summary>
	private static string[] Kinds(string grid, int count)
	{
		return Enumerable.Range(0, count).Select(i =>
		{
			Component item = Item(grid, i);
			return item.GetComponent<SetSelectAction>() != null ? "free" : item.GetComponent<SetUnlockableAction>() != null ? "unlockable" : "locked";
		}).ToArray();
	}

	[Fact]
	public void ItemsPastTheFreeCountAreLockedAndOpenTheGateThenTheLockedDialog()
	{
		Launch();
		Assert.True(GameObject.Find("Main Menu/Buy") != null);
		Tap("Fish");
		// With the default launch settings the fish grid has three free items, then one unlockable
		// slot at index 3 (the daily gift in the later test), then locked items.
		Assert.Equal(new[] { "free", "free", "free", "unlockable", "locked", "locked" }, Kinds("Fish Grid", 6));
		// A locked item does not open its dialog at once: the parental gate comes first, and only
		// a right answer leads on to the locked dialog.
		Tap("Fish Grid/4");
		Assert.True(Scene.Gate.activeSelf);
		AnswerGate();
		Assert.True(Scene.LockedMenu.activeSelf);
		Tap("Close");
		Tap("Back");
		// The particle grid keeps its own free count: two free items and no unlockable slot.
		Tap("Particles");
		Assert.Equal(new[] { "free", "free", "locked", "locked" }, Kinds("Particles Grid", 4));
	}

	[Fact]
	public void TheLockedPopupShowsOnTheFirstFishVisitAfterEnoughLaunches()
	{
		// A popup delay of 1 means the first launch shows no popup on the fish menu and the second
		// does. Within that second launch a later visit shows it no more.
		const string popup = "{\"firstMenuPopup\": true, \"delayPopupToMinAppLoads\": 1}";
		Launch(popup);
		Tap("Fish");
		Assert.False(Scene.LockedMenu.activeSelf);
		Launch(popup);
		Tap("Fish");
		Assert.True(Scene.LockedMenu.activeSelf);
		Tap("Close");
		Tap("Back");
		Tap("Fish");
		Assert.False(Scene.LockedMenu.activeSelf);
	}

	[Fact]
	public void AWatchedVideoUnlocksEverythingAndShowsUntilWhen()
	{
		Launch();
		Tap("Fish");
		Tap("Fish Grid/5");
		AnswerGate();
		// The hours in this text are still 3 here; ServicesTests shows a served unlockVideoTime
		// changing them only from the next launch on.
		Assert.Equal("Watch a video to unlock everything for 3 hours", GameObject.Find("Watch Video/Text").GetComponent<UnityEngine.UI.Text>().text);
		// 1.5 seconds lets the rewarded video finish and the unlock apply before the asserts run.
		Tap("Watch Video", 1.5f);
		Assert.True(Printed("Advertisement.Show: rewardedVideo -> Finished") && !Scene.LockedMenu.activeSelf);
		// Line gives -1 when nothing was printed, so the 0 lower bound also checks that the start
		// event exists and was printed before the completed event.
		Assert.InRange(Line("Watch Video Ad / Start"), 0, Line("Watch Video Ad / Completed"));
		Assert.Equal(new[] { "free", "free", "free", "free", "free", "free" }, Kinds("Fish Grid", 6));
		Assert.Equal("Unlocked until " + PlayerPrefs.GetString("unlockTime"), Settings.UnlockUntilTime.Value);
		// The end time is written a moment before this check, so the window runs from 5 seconds
		// before now plus 3 hours up to now plus 3 hours.
		Assert.InRange(DateTime.Parse(PlayerPrefs.GetString("unlockTime")), DateTime.Now.AddHours(3).AddSeconds(-5), DateTime.Now.AddHours(3));
	}

	[Fact]
	public void AnUnlockAddsToALaterUnlockTimeAndTheLockComesBackWhenItIsOver()
	{
		Launch();
		Settings.UnlockFish();
		// A second unlock extends from the stored end, not from now, so two unlocks of 3 hours
		// give an end about 6 hours ahead.
		Settings.UnlockFish();
		Assert.InRange(DateTime.Parse(PlayerPrefs.GetString("unlockTime")), DateTime.Now.AddHours(6).AddSeconds(-5), DateTime.Now.AddHours(6));
		// Moves the end to 5 seconds from now; the launch after it reads that value back.
		PlayerPrefs.SetString("unlockTime", DateTime.Now.AddSeconds(5).ToString());
		Launch();
		Tap("Fish");
		Assert.True(Settings.IsGameUnlocked() && Kinds("Fish Grid", 6).All(k => k == "free"));
		// The end is a wall-clock time, so the test sleeps real time until 100 ms past it; the
		// frames after that give the game time to relock the grid and clear the text.
		System.Threading.Thread.Sleep(DateTime.Parse(PlayerPrefs.GetString("unlockTime")).AddMilliseconds(100) - DateTime.Now);
		Run(1.5f);
		Assert.False(Settings.IsGameUnlocked());
		Assert.Equal("locked", Kinds("Fish Grid", 6)[5]);
		Assert.Equal(string.Empty, Settings.UnlockUntilTime.Value);
	}

	[Fact]
	public void TheRateRewardUnlocksForSixHoursOnlyAfterTheCollectTime()
	{
		Launch();
		Tap("Rate Reward");
		// Rate Reward opens the store page first; the reward depends on what happens when the app
		// resumes.
		Assert.True(Printed("OpenURL: market://details?id=com.example.aquariumfree"));
		Engine.Pause(true);
		// Resuming straight after leaving counts as too soon, so nothing is unlocked.
		Engine.Pause(false);
		Assert.False(Settings.IsGameUnlocked());
		Tap("Rate Reward");
		// With the collect time set to 0, the next resume counts as long enough and grants the
		// six-hour unlock.
		Settings.RewardedCollectTimeMax = 0;
		Engine.Pause(true);
		Engine.Pause(false);
		Assert.True(Settings.IsGameUnlocked() && PlayerPrefs.HasKey("rateReward"));
		Assert.InRange(DateTime.Parse(PlayerPrefs.GetString("unlockTime")), DateTime.Now.AddHours(6).AddSeconds(-5), DateTime.Now.AddHours(6));
		// The button goes away one frame later, not during the resume itself.
		Run(FrameTime);
		Assert.True(GameObject.Find("Main Menu/Rate Reward") == null);
	}

	[Fact]
	public void TheDailyVideoMakesOneMoreItemFreeForGoodOnlyWhenDue()
	{
		Launch();
		Tap("Fish");
		// The unlockable slot carries a Gift child that marks the daily reward.
		Assert.True(Child(Item("Fish Grid", 3).gameObject, "Gift").activeSelf);
		Tap("Fish Grid/3");
		Assert.True(Scene.DailyReward.activeSelf);
		Tap("Collect", 1f);
		Assert.True(Printed("Advertisement.Show: rewardedDailyVideo -> Finished") && !Scene.DailyReward.activeSelf);
		// The collected item stays free and the unlockable slot moves on to index 4.
		Assert.Equal(new[] { "free", "free", "free", "free", "unlockable", "locked" }, Kinds("Fish Grid", 6));
		Tap("Fish Grid/4");
		Assert.False(GameObject.Find("Daily Reward/Collect") != null);
		// Within a day the next slot shows a countdown instead of Collect.
		Assert.StartsWith("Next fish in 23:59:", GameObject.Find("Daily Reward/Countdown").GetComponent<UnityEngine.UI.Text>().text);
		// Calling CollectReward while not due leaves the stored free count at 4; the key is
		// "freeitems" followed by the grid name.
		MonoSingleton<FishUnlocker>.Instance.CollectReward();
		Assert.Equal(4, ZPlayerPrefs.GetInt("freeitemsFish Grid"));
		// Backdates the last collect so a reward is due again; after the relaunch the fourth item
		// is still free and Collect is offered.
		ZPlayerPrefs.SetString("unlockedtime", DateTime.Now.AddSeconds(-1).ToString());
		Launch();
		Tap("Fish");
		Assert.Equal(new[] { "free", "free", "free", "free", "unlockable", "locked" }, Kinds("Fish Grid", 6));
		Assert.True(MonoSingleton<FishUnlocker>.Instance.ShowCollect);
	}

	[Fact]
	public void TheStoreAnswersUnpaidAndACompletedPurchaseIsRememberedAtTheNextStart()
	{
		Launch();
		Assert.Equal("$2.99", MonoSingleton<Purchaser>.Instance.UnlockPermanently.Value);
		Tap("Buy");
		AnswerGate();
		// The Buy path ends in a failed purchase here, so no upgrade is recorded.
		Assert.True(Printed("OnPurchaseFailed: FAIL. Product: 'fullunlock2'") && !Settings.HasPaidUpgrade());
		Tap("Restore Purchases");
		Assert.True(Printed("RestorePurchases FAIL. Not supported on this platform. Current = Android"));
		Tap("Fish");
		Tap("Fish Grid/5");
		AnswerGate();
		// The purchase is completed from outside the tap flow; the test expects Pending back and
		// then gives the game a second to apply it.
		Assert.Equal(PurchaseProcessingResult.Pending, UnityPurchasing.CompletePurchase("fullunlock2"));
		Run(1f);
		Assert.True(Settings.IsGameUnlocked() && !Settings.EnableAds && !Scene.LockedMenu.activeSelf);
		Assert.Contains("transaction transaction-fullunlock2 2.99 USD", Settings.googleAnalytics.Logged);
		Tap("Back");
		// Once paid, neither the Buy nor the Remove Ads button is shown on the main menu.
		Assert.True(GameObject.Find("Main Menu/Buy") == null && GameObject.Find("Main Menu/Remove Ads") == null);
		Launch();
		Assert.True(Settings.HasPaidUpgrade() && !Settings.EnableAds);
	}

	[Fact]
	public void RemovingAdsKeepsTheLockAndAnUnknownProductIsRefused()
	{
		Launch();
		UnityPurchasing.CompletePurchase("fullunlock3");
		// An unknown product id is refused and leaves ads on.
		Assert.True(Printed("ProcessPurchase: FAIL. Unrecognized product: 'fullunlock3'") && Settings.EnableAds);
		UnityPurchasing.CompletePurchase("removeads");
		// Removing ads only turns ads off; the content stays locked, also after the relaunch.
		Assert.True(!Settings.EnableAds && !Settings.IsGameUnlocked());
		Launch();
		Assert.True(!Settings.EnableAds && !Settings.HasPaidUpgrade());
	}

	[Fact]
	public void AnInterstitialShowsWhenTheAquariumStartsAfterTheFirstLaunch()
	{
		Launch();
		Tap("Play", 1f);
		// The default launch settings delay interstitials to the second launch, so Play shows none
		// the first time.
		Assert.False(Printed("Advertisement.Show"));
		Launch();
		Tap("Play", 1f);
		Assert.True(Printed("Advertisement.Show: video -> Finished"));
		// The interstitial starts before the child lock, which startLock() marks.
		Assert.InRange(Line("Watch Interstitial / Start Interstitial"), 0, Line("startLock()"));
	}

	[Fact]
	public void InterstitialsFollowConnectionPriorityTimingLaunchesAndVideoUnlockRules()
	{
		Launch();
		// Two launches get past the one-launch interstitial delay.
		Launch();
		Ads ads = MonoSingleton<Ads>.Instance;
		OnlineSettings online = MonoSingleton<OnlineSettings>.Instance;
		online.InternetConnection.Value = false;
		ads.ShowAd();
		// With no connection no ad is shown, but the lock still starts.
		Assert.True(!Printed("Advertisement.Show") && Printed("startLock()"));
		online.InternetConnection.Value = true;
		online.PriorityApplovin.Value = true;
		ads.ShowAd();
		// AppLovin shows its interstitial only after frames run.
		Run(0.1f);
		Assert.True(Printed("AppLovin: interstitial shown"));
		Assert.InRange(Line("Watch Interstitial AppLovin / Start Interstitial"), 0, Line("Watch Interstitial AppLovin / Show Success"));
		ads.ShowAd();
		// A second call straight away is held back by the minimum seconds between ads.
		Assert.Equal(1, Count("AppLovin: interstitial shown"));
		ads.MinSecondsBetweenShowingAd = 1;
		Run(1.1f);
		online.PriorityApplovin.Value = false;
		Advertisement.ready = false;
		ads.ShowAd();
		// When the Unity ad is not ready the attempt is logged and AppLovin shows one instead,
		// making two AppLovin shows.
		Assert.True(Printed("event Watch Interstitial / Interstitial Not Ready") && Count("AppLovin: interstitial shown") == 2);
		Run(1.1f);
		Advertisement.ready = true;
		Settings.UnlockFish();
		ads.ShowAd();
		// While a watched-video unlock is active and DisableAdsOnVideoWatch holds, no interstitial
		// plays.
		Assert.False(Printed("Advertisement.Show: video"));
		online.DisableAdsOnVideoWatch.Value = false;
		ads.ShowAd();
		Assert.True(Printed("Advertisement.Show: video"));
		online.DelayInterstitialsToMinAppLoads.Value = 2;
		Run(1.1f);
		ads.ShowAd();
		// Raising the launch delay to 2 stops further interstitials, so the count stays at the one
		// shown above.
		Assert.Equal(1, Count("Advertisement.Show: video"));
	}
}
