/*
 * Holds remotely tunable game settings as bindable values. At start, each value is read from
 * ZPlayerPrefs or given a fallback. A coroutine then fetches a JSON settings file and checks
 * connectivity every CheckSettingsInterval seconds. Fetched values replace the bindables and are
 * saved, so a later launch starts from the last fetched values.
 */
using UnityEngine;
using System.Collections;
using System;
using Galroza.UI.Binding;

public class OnlineSettings : MonoSingleton<OnlineSettings> {

	public Bindable<bool> SplashFade = new Bindable<bool>();
	public Bindable<bool> FirstMenuPopup = new Bindable<bool>();
	public Bindable<bool> DisableAdsOnVideoWatch = new Bindable<bool>();
	public Bindable<int> UnlockVideoTime = new Bindable<int>();
	public Bindable<int> MinSecondsBetweenAds = new Bindable<int>();
	public Bindable<int> DelayPopupToMinAppLoads = new Bindable<int>();
	public Bindable<int> DelayInterstitialsToMinAppLoads = new Bindable<int>();
	public Bindable<bool> FacebookEnabled = new Bindable<bool>();
	public Bindable<bool> OtherGamesEnabled = new Bindable<bool>();	
	public Bindable<int> DelayRateReward = new Bindable<int>();
	/// <summary>
	/// This value is neither stored nor fetched: only the connectivity check sets it, and Start
	/// assumes true until the first check finishes.
	/// </summary>
	public Bindable<bool> InternetConnection = new Bindable<bool>();
	public Bindable<bool> PriorityApplovin = new Bindable<bool>();
	public Bindable<int> SplashFadeTime = new Bindable<int>();
	public Bindable<bool> Offer = new Bindable<bool>();

	/// <summary>
	/// Seconds between the end of one check round and the start of the next, so rounds are spaced
	/// by this interval plus the request time.
	/// </summary>
	public float CheckSettingsInterval = 10;
	public string SettingsUrl = "http://settings.example/fish/settings.json";
	public string ConnectionCheckUrl = "http://google.com";

	/// <summary>
	/// Each member's integer value indexes PrefKeys, so both must keep the same order and length. A
	/// new setting needs an entry in both, in Start, in Processjson and in Settings.
	/// </summary>
	public enum SecurePrefType {
		SplashFade,
		FirstMenuPopup,
		DisableAdsOnVideoWatch,
		UnlockVideoTime,
		MinSecondsBetweenAds,
		DelayPopupToMinAppLoads, 
		DelayInterstitialsToMinAppLoads,
		FacebookEnabled,
		OtherGamesEnabled,
		DelayRateReward,
		PriorityApplovin,
		SplashFadeTime,  
		Offer
	}

	public static string[] PrefKeys = {
		"SplashFade",
		"FirstMenuPopup",
		"DisableAdsOnVideoWatch",
		"UnlockVideoTime",
		"MinSecondsBetweenAds",
		"DelayPopupToMinAppLoads",
		"DelayInterstitialsToMinAppLoads",
		"FacebookEnabled",
		"OtherGamesEnabled",
		"DelayRateReward",	
		"PriorityApplovin",	
		"SplashFadeTime",	
		"Offer"
	};

	/// <summary>
	/// Reads every setting before using any, because the video button text and the ad interval
	/// below depend on them.
	/// </summary>
	void Start () {
		#region Add new custom settings here! 	

		#region Splash Fade
		// Splash fade settings
		if (ZPlayerPrefs.HasKey(PrefKeys[(int)SecurePrefType.SplashFade])) {
			// Booleans are stored as integers: Convert.ToBoolean reads any non-zero value as true,
			// and Processjson writes 1 or 0.
			SplashFade.Value = Convert.ToBoolean(ZPlayerPrefs.GetInt(PrefKeys[(int)SecurePrefType.SplashFade]));
		} else {
			SplashFade.Value = true;		
		}
		#endregion

		#region First Menu Popup
		// First Menu Popup
		if (ZPlayerPrefs.HasKey(PrefKeys[(int)SecurePrefType.FirstMenuPopup])) {
			FirstMenuPopup.Value = Convert.ToBoolean(ZPlayerPrefs.GetInt(PrefKeys[(int)SecurePrefType.FirstMenuPopup]));
		} else {
			FirstMenuPopup.Value = false;		
		}
		#endregion

		#region Disable Ads on Video Watch
		// Disable Ads on Video Watch
		if (ZPlayerPrefs.HasKey(PrefKeys[(int)SecurePrefType.DisableAdsOnVideoWatch])) {
			DisableAdsOnVideoWatch.Value = Convert.ToBoolean(ZPlayerPrefs.GetInt(PrefKeys[(int)SecurePrefType.DisableAdsOnVideoWatch]));
		} else {
			DisableAdsOnVideoWatch.Value = true;		
		}
		#endregion
		
		#region Unlock Video Time
		// Unlock Video Daily Time (hours)
		if (ZPlayerPrefs.HasKey(PrefKeys[(int)SecurePrefType.UnlockVideoTime])) {
			UnlockVideoTime.Value = ZPlayerPrefs.GetInt(PrefKeys[(int)SecurePrefType.UnlockVideoTime]);
		} else {
			// Each fallback applies only when its key has never been saved.
			UnlockVideoTime.Value = 3;		
		}
		#endregion
		
		#region Min Seconds Between Ads
		// Min Seconds Between Ads (seconds)
		if (ZPlayerPrefs.HasKey(PrefKeys[(int)SecurePrefType.MinSecondsBetweenAds])) {
			MinSecondsBetweenAds.Value = ZPlayerPrefs.GetInt(PrefKeys[(int)SecurePrefType.MinSecondsBetweenAds]);
		} else {
			MinSecondsBetweenAds.Value = 240;		
		}
		#endregion

		#region Delay Popup to Min App Loads
		// Show Popup Only after this many app loads
		if (ZPlayerPrefs.HasKey(PrefKeys[(int)SecurePrefType.DelayPopupToMinAppLoads])) {
			DelayPopupToMinAppLoads.Value = ZPlayerPrefs.GetInt(PrefKeys[(int)SecurePrefType.DelayPopupToMinAppLoads]);
		} else {
			DelayPopupToMinAppLoads.Value = 1;		
		}
		#endregion
		
		#region Delay Interstitials to Min App Loads
		// Show Interstitials Only after this many app loads
		if (ZPlayerPrefs.HasKey(PrefKeys[(int)SecurePrefType.DelayInterstitialsToMinAppLoads])) {
			DelayInterstitialsToMinAppLoads.Value = ZPlayerPrefs.GetInt(PrefKeys[(int)SecurePrefType.DelayInterstitialsToMinAppLoads]);
		} else {
			DelayInterstitialsToMinAppLoads.Value = 1;		
		}
		#endregion

		#region Facebook
		// Toggle to turn off Facebook
		if (ZPlayerPrefs.HasKey(PrefKeys[(int)SecurePrefType.FacebookEnabled])) {
			FacebookEnabled.Value = Convert.ToBoolean(ZPlayerPrefs.GetInt(PrefKeys[(int)SecurePrefType.FacebookEnabled]));
		} else {
			FacebookEnabled.Value = false;		
		}
		#endregion

		#region Other Games
		// Other Games Enabled toggle
		if (ZPlayerPrefs.HasKey(PrefKeys[(int)SecurePrefType.OtherGamesEnabled])) {
			OtherGamesEnabled.Value = Convert.ToBoolean(ZPlayerPrefs.GetInt(PrefKeys[(int)SecurePrefType.OtherGamesEnabled]));
		} else {
			OtherGamesEnabled.Value = false;		
		}
		#endregion

		#region Give Rate Reward After X Days
		// Give Rate Reward After X Days
		if (ZPlayerPrefs.HasKey(PrefKeys[(int)SecurePrefType.DelayRateReward])) {
			DelayRateReward.Value = ZPlayerPrefs.GetInt(PrefKeys[(int)SecurePrefType.DelayRateReward]);
		} else {
			DelayRateReward.Value = 0;		
		}
		#endregion

		#region Priority Applovin On Remote Config
		// Applovin priority for rewarded videos
		if (ZPlayerPrefs.HasKey(PrefKeys[(int)SecurePrefType.PriorityApplovin])) {
			PriorityApplovin.Value = Convert.ToBoolean(ZPlayerPrefs.GetInt(PrefKeys[(int)SecurePrefType.PriorityApplovin]));
		} else {
			PriorityApplovin.Value = false;		
		}
		#endregion

		#region Splash Fade Time
		// Splash Fade Time
		if (ZPlayerPrefs.HasKey(PrefKeys[(int)SecurePrefType.SplashFadeTime])) {
			SplashFadeTime.Value = ZPlayerPrefs.GetInt(PrefKeys[(int)SecurePrefType.SplashFadeTime]);
		} else {
			SplashFadeTime.Value = 3;		
		}
		#endregion

		#region Handle Offer Panel
		// Offer panel toggle
		if (ZPlayerPrefs.HasKey(PrefKeys[(int)SecurePrefType.Offer])) {
			Offer.Value = Convert.ToBoolean(ZPlayerPrefs.GetInt(PrefKeys[(int)SecurePrefType.Offer]));
		} else {
			Offer.Value = true;		
		}
		#endregion

		#endregion

		//Update values which are dependant on remote configuration
		MonoSingleton<GameSettings>.Instance.WatchVideoString.Value = string.Format(Language.Get("BUTTON_VIDEO"),
			MonoSingleton<OnlineSettings>.Instance.UnlockVideoTime.Value);

		InternetConnection.Value = true;

		// Copied once here from the stored or fallback value; Processjson updates the bindable but
		// does not set this copy itself.
		MonoSingleton<Ads>.Instance.MinSecondsBetweenShowingAd = 
			MinSecondsBetweenAds.Value;

		// Runs while this component is active, and each round finishes a full check before
		// waiting.
		StartCoroutine(CheckStatusAsync());	
	}
	
	/// <summary>
	/// Starts one extra check round independently of the periodic loop, so two rounds can overlap.
	/// </summary>
	public void RetryCheckStatus() {	
		StartCoroutine(CheckStatusOnce());
	}

	IEnumerator CheckStatusOnce() {
		#region Json Get
		// Reads the URL field each round, so changing SettingsUrl at runtime affects the next
		// request.
		string url = SettingsUrl;

		// The settings request completes before the connectivity request starts, so each round
		// makes two requests in sequence.
		WWW www = new WWW(url);
		yield return www;

		if (www.error == null) {
			try {
				// JsonUtility throws ArgumentException on malformed JSON; catching it keeps the
				// current values and still lets the connectivity check run.
				Processjson(www.text);
			} catch (ArgumentException e) {
				Debug.Log("ERROR: " + e.Message);
			}
		} else {
			// A failed settings request only logs, and the values from storage or the last fetch
			// stay in effect.
			Debug.Log("ERROR: " + www.error);
		}
		#endregion

		#region Internet Check
		url = ConnectionCheckUrl;

		www = new WWW(url);
		yield return www;
		
		if (www.error == null) {	
			// Any response without an error counts as online, whatever its content.
			InternetConnection.Value = true;
		} else {
			// Marked offline on any request error, and back online on the next successful round.
			InternetConnection.Value = false;
			Debug.Log("ERROR: " + www.error);
		}
		#endregion
	}

	IEnumerator CheckStatusAsync() {
		while (true) {
			// Yielding the nested enumerator makes Unity run CheckStatusOnce to completion before
			// the wait begins.
			yield return CheckStatusOnce();
			yield return new WaitForSeconds(CheckSettingsInterval);
		}
	}

	void Processjson(string jsonString) {
		// Applies all thirteen values first, then saves them, then refreshes the rate reward
		// option after both steps.
		Settings convert = JsonUtility.FromJson<Settings>(jsonString);

		SplashFade.Value = convert.splashFade;
		FirstMenuPopup.Value = convert.firstMenuPopup;
		DisableAdsOnVideoWatch.Value = convert.disableAdsOnVideoWatch;
		UnlockVideoTime.Value = convert.unlockVideoTime;
		MinSecondsBetweenAds.Value = convert.minSecondsBetweenAds;
		DelayPopupToMinAppLoads.Value = convert.delayPopupToMinAppLoads;
		DelayInterstitialsToMinAppLoads.Value = convert.delayInterstitialsToMinAppLoads;
		FacebookEnabled.Value = convert.facebookEnabled;
		OtherGamesEnabled.Value = convert.otherGamesEnabled;
		DelayRateReward.Value = convert.delayRateReward;
		PriorityApplovin.Value = convert.priorityApplovin;
		SplashFadeTime.Value = convert.splashFadeTime;
		Offer.Value = convert.offer;

		// Booleans go back to 1 or 0 through Convert.ToInt32 so Start can read them with GetInt.
		ZPlayerPrefs.SetInt(PrefKeys[(int)SecurePrefType.SplashFade], 
			Convert.ToInt32(SplashFade.Value));
		
		ZPlayerPrefs.SetInt(PrefKeys[(int)SecurePrefType.FirstMenuPopup], 
			Convert.ToInt32(FirstMenuPopup.Value));
		
		ZPlayerPrefs.SetInt(PrefKeys[(int)SecurePrefType.DisableAdsOnVideoWatch],
			Convert.ToInt32(DisableAdsOnVideoWatch.Value));
		
		ZPlayerPrefs.SetInt(PrefKeys[(int)SecurePrefType.UnlockVideoTime], 
			UnlockVideoTime.Value);
		
		ZPlayerPrefs.SetInt(PrefKeys[(int)SecurePrefType.MinSecondsBetweenAds], 
			MinSecondsBetweenAds.Value);

		ZPlayerPrefs.SetInt(PrefKeys[(int)SecurePrefType.DelayPopupToMinAppLoads],
			DelayPopupToMinAppLoads.Value);

		ZPlayerPrefs.SetInt(PrefKeys[(int)SecurePrefType.DelayInterstitialsToMinAppLoads],
			DelayInterstitialsToMinAppLoads.Value);

		ZPlayerPrefs.SetInt(PrefKeys[(int)SecurePrefType.FacebookEnabled], 
			Convert.ToInt32(FacebookEnabled.Value));
		
		ZPlayerPrefs.SetInt(PrefKeys[(int)SecurePrefType.OtherGamesEnabled], 
			Convert.ToInt32(OtherGamesEnabled.Value));

		ZPlayerPrefs.SetInt(PrefKeys[(int)SecurePrefType.DelayRateReward], 
			DelayRateReward.Value);

		ZPlayerPrefs.SetInt(PrefKeys[(int)SecurePrefType.PriorityApplovin], 
			Convert.ToInt32(PriorityApplovin.Value));

		ZPlayerPrefs.SetInt(PrefKeys[(int)SecurePrefType.SplashFadeTime], 
			SplashFadeTime.Value);

		ZPlayerPrefs.SetInt(PrefKeys[(int)SecurePrefType.Offer], 
			Convert.ToInt32(Offer.Value));

		// Called after saving, so it runs with the fetched values already stored.
		MonoSingleton<GameSettings>.Instance.UpdateRateRewardOption();		
	}


	/// <summary>
	/// Mirrors the JSON payload. Its initializers are separate from the fallbacks in Start, and
	/// several differ, such as 180 against 240 seconds between ads, or 0 against 1 app load.
	/// </summary>
	public class Settings {

		/* Each field name must match the JSON field name on the server exactly
		 * and have a matching entry in the startup code above */
		public bool splashFade = true;
		public bool firstMenuPopup = true;
		public bool disableAdsOnVideoWatch = true;
		public int unlockVideoTime = 3;
		/// <summary>
		/// Three minutes, written as 60 times 3.
		/// </summary>
		public int minSecondsBetweenAds = (60*3);
		public int delayPopupToMinAppLoads = 0;
		public int delayInterstitialsToMinAppLoads = 0;
		public bool facebookEnabled = false;
		public bool otherGamesEnabled = false;
		public int delayRateReward = 0;
		public bool priorityApplovin = false;
		public int splashFadeTime = 3;
		public bool offer = false;		
	}
}
