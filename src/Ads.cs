/*
 * Decides when to show interstitial and rewarded video ads across Unity Ads and AppLovin, and
 * reacts to how they end. ShowAd picks the provider order from online settings. Both interstitial
 * paths share a cooldown: canShowAd is cleared and secondsSinceLastAd zeroed when an ad starts or
 * a rewarded video finishes, and Update reopens the gate once the counter reaches
 * MinSecondsBetweenShowingAd. Rewarded and daily rewarded requests that find no ready video set
 * LoadingRewarded and retry once a second from a coroutine until a video can be shown. Result
 * callbacks grant rewards, log to analytics and put the child lock's immersive mode back on where
 * needed.
 */
using Galroza.UI.Binding;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class Ads : MonoSingleton<Ads>
{
    /// <summary>
    /// True while a coroutine is retrying a rewarded or daily rewarded request. Both kinds share
    /// this flag, so while it is set a further request that finds no ready video starts no new
    /// loop.
    /// </summary>
    public Bindable<bool> LoadingRewarded = new Bindable<bool>();
    /// <summary>
    /// Not serialized, so the 180-second default comes from this initializer rather than the
    /// Inspector; Start and Update read it as the cooldown length.
    /// </summary>
    [System.NonSerialized]
    public float MinSecondsBetweenShowingAd = 180;
    /// <summary>
    /// canShowAd gates both interstitial paths; secondsSinceLastAd counts up in Update and reopens
    /// the gate once it reaches the cooldown.
    /// </summary>
    bool canShowAd = true;
    float secondsSinceLastAd;

    void Start()
    {
        // Starting the counter at the full cooldown keeps Update from counting, so the first
        // interstitial is allowed straight away.
        secondsSinceLastAd = MinSecondsBetweenShowingAd;
        LoadingRewarded.Value = false;
        AppLovin.InitializeSdk();
        // Hands this GameObject's name to the AppLovin plugin so its event strings reach this
        // object; onAppLovinEventReceived handles them.
        AppLovin.SetUnityAdListener(this.name);
    }

    /// <summary>
    /// Maps AppLovin interstitial event strings to analytics and lock state. The first three tests
    /// match substrings, so their order matters. The load-failure string is matched exactly and
    /// does not contain "LOADEDINTER", so it reaches the last branch.
    /// </summary>
    void onAppLovinEventReceived(string e)
    {

        if (e.Contains("DISPLAYEDINTER"))
        {
            MonoSingleton<GameSettings>.Instance.GetGoogleAnalytics().LogEvent(
                new EventHitBuilder()
                .SetEventCategory("Watch Interstitial AppLovin")
                .SetEventAction("Show Success"));
            // On the AppLovin paths the cooldown starts only here, when the plugin reports the
            // interstitial as displayed; the show calls do not reset it themselves.
            canShowAd = false;
            secondsSinceLastAd = 0f;
        }
        else if (e.Contains("HIDDENINTER"))
        {
            // When AppLovin hides its interstitial, this branch turns immersive mode back on.
            MonoSingleton<ChildLock>.Instance.TurnImmersiveModeOn();
        }
        else if (e.Contains("LOADEDINTER"))
        {
            MonoSingleton<GameSettings>.Instance.GetGoogleAnalytics().LogEvent(new EventHitBuilder().SetEventCategory("Watch Interstitial AppLovin").SetEventAction("Load Success"));
        }
        else if (e.Equals("LOADINTERFAILED"))
        {
            MonoSingleton<GameSettings>.Instance.GetGoogleAnalytics().LogEvent(new EventHitBuilder().SetEventCategory("Watch Interstitial AppLovin").SetEventAction("Load Failed"));
            MonoSingleton<ChildLock>.Instance.TurnImmersiveModeOn();
        }

    }

    /// <summary>
    /// Advances the cooldown by frame time until it reaches MinSecondsBetweenShowingAd, then
    /// reopens the gate. With 180 s at 60 fps, the gate reopens about 10,800 frames after an ad.
    /// </summary>
    void Update()
    {
        if (secondsSinceLastAd < MinSecondsBetweenShowingAd)
        {
            secondsSinceLastAd += Time.deltaTime;
        } else
        {
            if (!canShowAd)
            {
                canShowAd = true;
            }
        }
    }

    /// <summary>
    /// Retry loop started by ShowRewardedAd. It calls ShowRewardedAd at once and then every second.
    /// When the video becomes ready, ShowRewardedAd shows it and clears LoadingRewarded, which ends
    /// the loop.
    /// </summary>
    IEnumerator ShowRewarded()
    {
        while (true)
        {
            ShowRewardedAd();
            if (LoadingRewarded.Value)
            {
                yield return new WaitForSeconds(1);
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Same retry loop for the daily rewarded placement, driven through ShowDailyRewardAd.
    /// </summary>
    IEnumerator ShowDailyReward()
    {
        while (true)
        {
            ShowDailyRewardAd();
            if (LoadingRewarded.Value)
            {
                yield return new WaitForSeconds(1);
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Entry point for interstitials. Offline, no ad is attempted and immersive mode is turned
    /// straight back on. Online, PriorityApplovin chooses which provider is tried first.
    /// </summary>
    public void ShowAd()
    {
        if (MonoSingleton<OnlineSettings>.Instance.InternetConnection.Value)
        {
            if (MonoSingleton<OnlineSettings>.Instance.PriorityApplovin.Value)
            {
                ShowInterstitialAppLovinFirst();
            }
            else
            {
                ShowInterstitialUnityFirst();
            }
        }
        else
        {
            MonoSingleton<ChildLock>.Instance.TurnImmersiveModeOn();
        }
    }

    void ShowInterstitialAppLovinFirst()
    {
        bool gameUnlocked = MonoSingleton<GameSettings>.Instance.IsGameUnlocked(true);
        bool disableAdsOnWatch = MonoSingleton<OnlineSettings>.Instance.DisableAdsOnVideoWatch.Value;
        // The ad is suppressed when the game is unlocked and the online setting disables ads on
        // video watch. It is also suppressed while the launch count has not passed
        // DelayInterstitialsToMinAppLoads: with a delay of 3, launches 1 to 3 show none and launch
        // 4 can.
        bool dontShowAdFirstTime = gameUnlocked && disableAdsOnWatch;
        dontShowAdFirstTime |= MonoSingleton<GameSettings>.Instance.GetLaunchCount() <= MonoSingleton<OnlineSettings>.Instance.DelayInterstitialsToMinAppLoads;

        // AppLovin is asked to show without a readiness check, and the cooldown then comes from
        // onAppLovinEventReceived. In each blocked case, immersive mode is restored at once.
        if (!dontShowAdFirstTime && canShowAd && MonoSingleton<GameSettings>.Instance.EnableAds) 
        {
            AppLovin.ShowInterstitial();
            MonoSingleton<GameSettings>.Instance.GetGoogleAnalytics().LogEvent(
                new EventHitBuilder()
                .SetEventCategory("Watch Interstitial AppLovin")
                .SetEventAction("Start Interstitial"));
        }
        else
        {
            MonoSingleton<ChildLock>.Instance.TurnImmersiveModeOn();
        }
    }

    void ShowInterstitialUnityFirst()
    {
        // Unity Ads readiness is read once up front. It decides between showing the Unity video
        // and falling back to AppLovin.
        bool isVideoReady = Advertisement.IsReady("video");
        bool gameUnlocked = MonoSingleton<GameSettings>.Instance.IsGameUnlocked(true);
        bool disableAdsOnWatch = MonoSingleton<OnlineSettings>.Instance.DisableAdsOnVideoWatch.Value;
        bool dontShowAdFirstTime = gameUnlocked && disableAdsOnWatch;
        dontShowAdFirstTime |= MonoSingleton<GameSettings>.Instance.GetLaunchCount() <= MonoSingleton<OnlineSettings>.Instance.DelayInterstitialsToMinAppLoads;

        if (!dontShowAdFirstTime && canShowAd && MonoSingleton<GameSettings>.Instance.EnableAds && isVideoReady)
        {
            // Unlike the AppLovin path, the cooldown starts when the show is requested.
            // HandleShowInterstitialResult then restores immersive mode whatever the result.
            canShowAd = false;
            secondsSinceLastAd = 0f;
            ShowOptions options = new ShowOptions { resultCallback = HandleShowInterstitialResult };
            Advertisement.Show("video", options);
            MonoSingleton<GameSettings>.Instance.GetGoogleAnalytics().LogEvent(
                new EventHitBuilder()
                .SetEventCategory("Watch Interstitial")
                .SetEventAction("Start Interstitial"));
        }
        else if (!dontShowAdFirstTime && canShowAd && MonoSingleton<GameSettings>.Instance.EnableAds && !isVideoReady)
        {
            // Fallback when the Unity video was not ready. Readiness is queried again, and only if
            // it is still not ready is the miss logged and AppLovin asked to show. If it turned
            // ready in between, nothing is shown and immersive mode is restored.
            if (canShowAd && MonoSingleton<GameSettings>.Instance.EnableAds && !Advertisement.IsReady("video"))
            {
                MonoSingleton<GameSettings>.Instance.GetGoogleAnalytics().LogEvent(
                new EventHitBuilder()
                .SetEventCategory("Watch Interstitial")
                .SetEventAction("Interstitial Not Ready"));
                MonoSingleton<GameSettings>.Instance.GetGoogleAnalytics().LogEvent(
                new EventHitBuilder()
                .SetEventCategory("Watch Interstitial AppLovin")
                .SetEventAction("Start Interstitial"));
                AppLovin.ShowInterstitial();
            }
            else
            {
                MonoSingleton<ChildLock>.Instance.TurnImmersiveModeOn();
            }
        }
        else
        {
            MonoSingleton<ChildLock>.Instance.TurnImmersiveModeOn();
        }
    }

    /// <summary>
    /// Shows the rewarded placement if Unity Ads has it ready. Otherwise, when online and no retry
    /// loop is running, it marks loading and starts ShowRewarded, which keeps calling back here
    /// each second.
    /// </summary>
    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
            MonoSingleton<GameSettings>.Instance.GetGoogleAnalytics().LogEvent(
                new EventHitBuilder()
                .SetEventCategory("Watch Video Ad")
                .SetEventAction("Start"));
            // Clearing the flag here is what stops a running retry loop once the ad starts.
            LoadingRewarded.Value = false;
        }
        else
        {
            if (!LoadingRewarded.Value && MonoSingleton<OnlineSettings>.Instance.InternetConnection.Value)
            {
                LoadingRewarded.Value = true;
                StartCoroutine(ShowRewarded());
            }
        }
    }

    /// <summary>
    /// Same flow as ShowRewardedAd for the daily placement. Because LoadingRewarded is shared, a
    /// pending rewarded retry also blocks a new daily retry, and the other way round.
    /// </summary>
    public void ShowDailyRewardAd()
    {
        if (Advertisement.IsReady("rewardedDailyVideo"))
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowDailyResult };
            Advertisement.Show("rewardedDailyVideo", options);
            MonoSingleton<GameSettings>.Instance.GetGoogleAnalytics().LogEvent(
                new EventHitBuilder()
                .SetEventCategory("Watch Daily Video Ad")
                .SetEventAction("Start"));
            LoadingRewarded.Value = false;
        } else
        {
            if (!LoadingRewarded.Value && MonoSingleton<OnlineSettings>.Instance.InternetConnection.Value)
            {
                LoadingRewarded.Value = true;
                StartCoroutine(ShowDailyReward());
            }
        }
    }

    void HandleShowInterstitialResult(ShowResult result)
    {
        MonoSingleton<ChildLock>.Instance.TurnImmersiveModeOn();
    }

    /// <summary>
    /// Grants a reward only on Finished, by unlocking a fish and closing the current dialogue.
    /// Skipped and Failed are logged and grant nothing.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // A finished rewarded video also restarts the interstitial cooldown, so no
                // interstitial follows within MinSecondsBetweenShowingAd.
                canShowAd = false;
                secondsSinceLastAd = 0f;
                MonoSingleton<GameSettings>.Instance.UnlockFish();
                MonoSingleton<MenuManager>.Instance.ExitDialogue(true);
                MonoSingleton<GameSettings>.Instance.GetGoogleAnalytics().LogEvent(
                new EventHitBuilder()
                .SetEventCategory("Watch Video Ad")
                .SetEventAction("Completed"));
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                MonoSingleton<GameSettings>.Instance.GetGoogleAnalytics().LogEvent(
                new EventHitBuilder()
                .SetEventCategory("Watch Video Ad")
                .SetEventAction("Skipped"));
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                MonoSingleton<GameSettings>.Instance.GetGoogleAnalytics().LogEvent(
                new EventHitBuilder()
                .SetEventCategory("Watch Video Ad")
                .SetEventAction("Failed"));
                break;
        }
    }

    /// <summary>
    /// Daily counterpart: a finished video collects the daily reward and restarts the interstitial
    /// cooldown; other results only log.
    /// </summary>
    void HandleShowDailyResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                canShowAd = false;
                secondsSinceLastAd = 0f;
                MonoSingleton<FishUnlocker>.Instance.CollectReward();
                MonoSingleton<GameSettings>.Instance.GetGoogleAnalytics().LogEvent(
                new EventHitBuilder()
                .SetEventCategory("Watch Daily Video Ad")
                .SetEventAction("Completed"));
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                MonoSingleton<GameSettings>.Instance.GetGoogleAnalytics().LogEvent(
                new EventHitBuilder()
                .SetEventCategory("Watch Daily Video Ad")
                .SetEventAction("Skipped"));
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                MonoSingleton<GameSettings>.Instance.GetGoogleAnalytics().LogEvent(
                new EventHitBuilder()
                .SetEventCategory("Watch Daily Video Ad")
                .SetEventAction("Failed"));
                break;
        }
    }
}
