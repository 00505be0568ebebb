/*
 * Runs a repeating timed reward. The next unlock time is stored as text under "unlockedtime" and
 * loaded at start. Each frame it is counted down into bindable text. Once the time is reached, the
 * collect option shows until CollectReward moves the time Hours further ahead.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using Galroza.UI.Binding;
using UnityEngine.UI;

public class FishUnlocker : MonoSingleton<FishUnlocker> {

	private float timeRemaining;
	private DateTime rewardAtTime; 

	public Bindable<string> TimeRemaining = new Bindable<string>();
	public Bindable<string> TimeRemainingRaw = new Bindable<string>();
	
	public Bindable<bool> ShowCollect = new Bindable<bool>();	
	public UnityEvent OnBeforeUnlock; // Subscribe to handle watching ads!
	public UnityEvent OnUnlockCompleted;

	public int Hours = 24;
	
	void Start() {
		ShowCollect.Value = false;
		timeRemaining = 0;

		// Seeding the key with the current time on first launch makes the first reward available
		// at once.
		if (!ZPlayerPrefs.HasKey("unlockedtime")) {
			ZPlayerPrefs.SetString("unlockedtime", UnbiasedTime.Instance.Now().ToString());
		}

		LoadDailyReward ();
	}

	void Update() {
		if (timeRemaining > 0 && !ShowCollect.Value) { 
			// For example, 5 hours, 3 minutes and 7 seconds remaining formats as 5:03:07.
			var dt = rewardAtTime - UnbiasedTime.Instance.Now();
			
			// Humanly readable
			string remString = string.Format("{0}:{1:D2}:{2:D2}", 
				dt.Hours, dt.Minutes, dt.Seconds);
			
			TimeRemaining.Value = Language.Get("MENU_DAILYREWARD_UNLOCKIN") + " " + remString;
			TimeRemainingRaw.Value = remString;

			timeRemaining = (float)dt.TotalSeconds;

			// The countdown stops once this is set, since Update only runs it while the collect
			// option is hidden.
			if (dt.TotalSeconds <= 0) {
				ShowCollect.Value = true;
			}
		}
	}

	public void CollectReward() {
		var dt = rewardAtTime - UnbiasedTime.Instance.Now();
		
		// Not available yet
		if (dt.TotalSeconds > 0) {
			ShowCollect.Value = false;
			timeRemaining = (float)dt.TotalSeconds;
			
			// New Prize
		} else {
			OnBeforeUnlock.Invoke();

			// The time is written as text and parsed back, so the in-memory target matches exactly
			// what is saved.
			var rewardTime = (UnbiasedTime.Instance.Now().AddHours(Hours)).ToString();
			var now = UnbiasedTime.Instance.Now();

			// Set Time
			rewardAtTime = DateTime.Parse(rewardTime);
			
			// Set time remaining (for UI)
			TimeSpan timeLeft = rewardAtTime.Subtract(now);
			timeRemaining = (float)timeLeft.TotalSeconds;

			ZPlayerPrefs.SetString("unlockedtime", rewardTime);
			ShowCollect.Value = false;

			OnUnlockCompleted.Invoke();
			
			// We're entering a game here, close the dialog
			MonoSingleton<MenuManager>.Instance.ExitDialogue(true);
		}	
	}

	public void LoadDailyReward() {	
		// This one-day fallback applies only when no time has been saved.
		string rewardTime = UnbiasedTime.Instance.Now().AddDays(1).ToString();

		if (ZPlayerPrefs.HasKey("unlockedtime")) {
			rewardTime = ZPlayerPrefs.GetString("unlockedtime");
		}

		rewardAtTime = DateTime.Parse(rewardTime);
		
		var now = UnbiasedTime.Instance.Now();
		TimeSpan timeLeft = rewardAtTime.Subtract(now);
		timeRemaining = (float)timeLeft.TotalSeconds;
	
		// Is Reward Already Available?
		if (timeRemaining > 0) {
			ShowCollect.Value = false;
		} else {
			ShowCollect.Value = true;
		}
	}
}
