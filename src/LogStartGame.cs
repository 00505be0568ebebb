/*
 * Reports a game session to Google Analytics and toggles immersive mode. Enabling logs a screen
 * view plus five StartGame events that record the chosen options. Disabling turns immersive mode
 * off and logs a StopGame event.
 */
using UnityEngine;

public class LogStartGame : MonoBehaviour {

    public void OnEnable()
    {
        GameSettings gameSettings = MonoSingleton<GameSettings>.Instance;
        gameSettings.GetGoogleAnalytics().LogScreen(gameObject.name);
        // The BoostPerformance label carries the classic background flag.
        gameSettings.GetGoogleAnalytics().LogEvent(
new EventHitBuilder()
.SetEventCategory("StartGame")
.SetEventAction("BoostPerformance: " + gameSettings.IsClassicBackgroundEnabled().ToString()));

        gameSettings.GetGoogleAnalytics().LogEvent(
new EventHitBuilder()
.SetEventCategory("StartGame")
.SetEventAction("Particle ID: " + gameSettings.GetSelectedString(ItemSelectHelper.ItemType.Particles)));

        gameSettings.GetGoogleAnalytics().LogEvent(
new EventHitBuilder()
.SetEventCategory("StartGame")
.SetEventAction("Scene ID: " + gameSettings.GetSelectedString(ItemSelectHelper.ItemType.Scene)));

        gameSettings.GetGoogleAnalytics().LogEvent(
new EventHitBuilder()
.SetEventCategory("StartGame")
.SetEventAction("Background ID: " + gameSettings.GetSelectedString(ItemSelectHelper.ItemType.Background)));
        gameSettings.GetGoogleAnalytics().LogEvent(
new EventHitBuilder()
.SetEventCategory("StartGame")
.SetEventAction("NoOfFish: " + gameSettings.GetSelectedString(ItemSelectHelper.ItemType.NumberFish)));

        // Immersive mode is turned on only when ads are disabled, while OnDisable turns it off in
        // every case.
        if (!MonoSingleton<GameSettings>.Instance.EnableAds)
        {
            MonoSingleton<ChildLock>.Instance.TurnImmersiveModeOn();
        }
    }

    public void OnDisable()
    {
        MonoSingleton<ChildLock>.Instance.TurnImmersiveModeOff();
        GameSettings gameSettings = MonoSingleton<GameSettings>.Instance;
        GoogleAnalyticsV4 googleAnalytics = gameSettings.GetGoogleAnalytics();
        // Immersive mode is already off before this check, so a missing analytics component only
        // skips the event.
        if (googleAnalytics == null)
            return;
        googleAnalytics.LogEvent(
new EventHitBuilder()
.SetEventCategory("StopGame")
.SetEventAction("StopGame"));

    }

}
