using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;
using Galroza.UI.Binding;

#if UNITY_5_3 || UNITY_5
using UnityEngine.SceneManagement;
#endif


public class GameSettings : MonoSingleton<GameSettings> {

	public enum PlatformType {
		Android,
		Amazon,
		iOS
	};

	public Bindable<bool> EnableRateReward = new Bindable<bool>();
	public Bindable<bool> EnableAds = new Bindable<bool>();
	public Bindable<string> WatchVideoString = new Bindable<string>();
	public Bindable<string> UnlockUntilTime = new Bindable<string>();

	public int launchCountWelcome = 5;

	public UnityEngine.UI.Toggle vibrationToggle;

	public UnityEngine.UI.Toggle classicBackgroundToggle;

	public AudioClip audioClick;
	public AudioClip audioClose;
	public AudioClip audioSelect;

	public bool FreeVersion;

	public LanguageCode testLanguage = LanguageCode.EN;
	public string[] FreeLink = new string[] {
		"market://details?id=com.example.aquariumfree",
		"amzn://apps/android?p=com.example.aquariumfree",
		"itms-apps://itunes.apple.com/app/example-aquarium-free/id0000000001"
	};
	public string[] Link = new string[] {
		"market://details?id=com.example.aquarium",
		"amzn://apps/android?p=com.example.aquarium",
		"itms-apps://itunes.apple.com/app/example-aquarium/id0000000002"
	};

	public PlatformType Platform;

	public GoogleAnalyticsV4 googleAnalytics;

	public bool enableTestLanguage;

	public GameObject[] enableOnClassicBackground;
	public GameObject[] disableOnClassicBackground;

	public List<System.Action> LockActions = new List<System.Action>();

	public const string WebFB = "http://www.facebook.com/exampleaquarium/";
	public const string AppFB = "fb://facewebmodal/f?href=http://www.facebook.com/exampleaquarium/";

	private AudioSource audioSource;

	private bool prevFishUnlocked;

	public double RewardedCollectTimeMax = 5;
	public Bindable<bool> hasPaidUpgrade = new Bindable<bool>();
	private string cachedUnlockTime = string.Empty;

	private List<FreeVersionUI> freeVersionUI;

	bool startReward = false;
	string rewardCompleteTime = string.Empty;

	private float timeLockCheck = 0;
	private float timeLockCheckMax = 1;

	void Start() {

		bool vib = PlayerPrefs.HasKey("vibration") ? System.Convert.ToBoolean(PlayerPrefs.GetInt("vibration")) : Vibration.HasVibrator();
		bool classic = PlayerPrefs.HasKey("classicBackground") ? System.Convert.ToBoolean(PlayerPrefs.GetInt("classicBackground")) : GetDefaultClassBackgroundEnabled();

		cachedUnlockTime = PlayerPrefs.HasKey("unlockTime") ? PlayerPrefs.GetString("unlockTime") : string.Empty;

		EnableAds.Value = FreeVersion;
		hasPaidUpgrade.Value = false;

		vibrationToggle.isOn = vib;
		vibrationToggle.interactable = Vibration.HasVibrator();

		classicBackgroundToggle.isOn = classic;

		audioSource = GetComponent<AudioSource>();

		GetGoogleAnalytics().StartSession();

		StartCoroutine(UpdateBackground());

		prevFishUnlocked = IsGameUnlocked(false);
		UpdateLockTimeText(prevFishUnlocked);

		if (enableTestLanguage == true) {
			Language.SwitchLanguage(testLanguage);
		}
		Application.targetFrameRate = 60;

		freeVersionUI = new List<FreeVersionUI>();

		Input.multiTouchEnabled = true;

	}

	public void UpdateRateRewardOption() {
		if (PlayerPrefs.HasKey("rateReward")) {
			EnableRateReward.Value = false;
		}
		else {
			EnableRateReward.Value = GetLaunchCount() >= MonoSingleton<OnlineSettings>.Instance.DelayRateReward.Value;
		}
	}

	public bool GetDefaultClassBackgroundEnabled() {
		if (SystemInfo.systemMemorySize < 512) {
			return true;
		}
		if (SystemInfo.processorCount < 2) {
			return true;
		}
		return false;
	}

	public void OnApplicationPause(bool pause) {
		
		if (startReward && pause) {
			rewardCompleteTime = System.DateTime.Now.AddSeconds(RewardedCollectTimeMax).ToString();
		}
		
		if (startReward && !pause && string.IsNullOrEmpty(rewardCompleteTime) == false) {
			System.DateTime t = System.DateTime.Parse(rewardCompleteTime);
			if (System.DateTime.Now >= t) {
				UnlockFishRateReward();
				startReward = false;
				GetGoogleAnalytics().LogEvent(new EventHitBuilder().SetEventCategory("RewardedRating").SetEventAction("Complete Rate Reward"));
				PlayerPrefs.SetInt("rateReward", 1);
				EnableRateReward.Value = false;
			}
			else {
				startReward = false;
			}
		}
	}

	public void OpenRateReward() {
		startReward = true;
		GetGoogleAnalytics().LogEvent(new EventHitBuilder().SetEventCategory("RewardedRating").SetEventAction("Start Rate Reward"));
		string url = FreeVersion ? FreeLink[(int)Platform] : Link[(int)Platform];
		Application.OpenURL(url);
	}

	public bool HasPaidUpgrade() {
		return hasPaidUpgrade.Value;
	}

	public GoogleAnalyticsV4 GetGoogleAnalytics() {
		return googleAnalytics;
	}

	public void OnDestroy() {
		
	}

	public int GetLaunchCount() {
		if (PlayerPrefs.HasKey("launchCount")) {
			return PlayerPrefs.GetInt("launchCount");
		}
		return 0;
	}

	public void IncrementLaunchCount() {
		int launchCount = GetLaunchCount() + 1;
		PlayerPrefs.SetInt("launchCount", launchCount);
		PlayerPrefs.Save();
	}

	public void SetVibration() {
		PlayerPrefs.SetInt("vibration", System.Convert.ToInt32(vibrationToggle.isOn));
		PlayerPrefs.Save();
	}

	public void SetClassicBackground() {
		PlayerPrefs.SetInt("classicBackground", System.Convert.ToInt32(classicBackgroundToggle.isOn));
		PlayerPrefs.Save();
		MonoSingleton<SceneSettings>.Instance.RefreshScene();
		StartCoroutine(UpdateBackground());
	}

	public IEnumerator UpdateBackground() {
		bool enable = classicBackgroundToggle.isOn;

		foreach (GameObject go in enableOnClassicBackground) {
			go.SetActive(enable);
		}

		yield return null;

		foreach (GameObject go in disableOnClassicBackground) {
			go.SetActive(!enable);
		}

		MonoSingleton<SceneSettings>.Instance.RefreshScene();
		
	}

	public void QuitGame() {
		Application.Quit();
	}

	public void OpenGalrozaWings() {
		GetGoogleAnalytics().LogEvent(new EventHitBuilder().SetEventCategory("Open Game Link").SetEventAction("Galroza Wings Link"));
		Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.wingsfree");
	}

	public void OpenAnimalGuardians() {
		GetGoogleAnalytics().LogEvent(new EventHitBuilder().SetEventCategory("Open Game Link").SetEventAction("Animal Guardians Link"));
		Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.guardians");
	}

	public void OpenNeoDuo() {
		GetGoogleAnalytics().LogEvent(new EventHitBuilder().SetEventCategory("Open Game Link").SetEventAction("Neo Duo Link"));
		Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.duo");
	}

	public void RateGame() {
		GetGoogleAnalytics().LogEvent(new EventHitBuilder().SetEventCategory("Open Rate Game").SetEventAction("Rate Game"));
		string url = FreeVersion ? FreeLink[(int)Platform] : Link[(int)Platform];
		Application.OpenURL(url);
	}

	public void OpenBuyGame() {
		GetGoogleAnalytics().LogEvent(new EventHitBuilder().SetEventCategory("Open Buy Game").SetEventAction("Buy Game"));
		MonoSingleton<Purchaser>.Instance.BuyUpgrade();
	}

	public void OpenBuyRemoveAds() {
		GetGoogleAnalytics().LogEvent(new EventHitBuilder().SetEventCategory("Open Buy Remove Ads").SetEventAction("Remove Ads"));
		MonoSingleton<Purchaser>.Instance.BuyRemoveAds();
	}

	public void CompleteBuyGame(bool silent, TransactionHitBuilder builder, string productId) {
		GetGoogleAnalytics().LogEvent(new EventHitBuilder().SetEventCategory("Open Buy Game").SetEventAction("Buy Game"));

		hasPaidUpgrade.Value = true;

		if (MonoSingleton<MenuManager>.Instance.IsShowingDialogue("Locked Menu") || MonoSingleton<MenuManager>.Instance.IsShowingDialogue("Locked Menu 2")) {
			MonoSingleton<MenuManager>.Instance.ExitDialogue(silent);
			GetGoogleAnalytics().LogEvent(new EventHitBuilder().SetEventCategory("Game Purchased").SetEventAction("Buy Game Complete"));
			if (builder != null) {
				GetGoogleAnalytics().LogTransaction(builder);
			}
		}

		RefreshFreeVersionUI();
		if (ZPlayerPrefs.HasKey(productId) == false) {
			ZPlayerPrefs.SetString(productId, productId);
		}
	}

	public void CompleteBuyRemoveAds(bool silent, TransactionHitBuilder builder, string productId) {
		GetGoogleAnalytics().LogEvent(new EventHitBuilder().SetEventCategory("Open Buy Remove Ads").SetEventAction("Remove Ads"));

		if (MonoSingleton<MenuManager>.Instance.IsShowingDialogue("Locked Menu") || MonoSingleton<MenuManager>.Instance.IsShowingDialogue("Locked Menu 2")) {
			GetGoogleAnalytics().LogEvent(new EventHitBuilder().SetEventCategory("Game Purchased").SetEventAction("Buy Game Complete"));
		
			if (builder != null) {
				GetGoogleAnalytics().LogTransaction(builder);
			}
		}

		EnableAds.Value = false;

		RefreshFreeVersionUI();
		if (ZPlayerPrefs.HasKey(productId) == false) {
			ZPlayerPrefs.SetString(productId, productId);
		}
	}

	public void ObserveFreeVersionUI(FreeVersionUI ui) {
		freeVersionUI.Add(ui);
	}

	public void RefreshFreeVersionUI() {
		foreach (FreeVersionUI item in freeVersionUI) {
			item.Refresh();
		}
	}

	public void OpenFB() {
		GetGoogleAnalytics().LogEvent(new EventHitBuilder().SetEventCategory("Open Facebook").SetEventAction("Facebook"));

		float time = Time.realtimeSinceStartup;
		PlayUIClick();

		Application.OpenURL(AppFB);
		if (Time.realtimeSinceStartup - time <= 1)
			Application.OpenURL(WebFB);
	}

	public bool IsVibrationEnabled() {
		return vibrationToggle.isOn;
	}

	public bool IsClassicBackgroundEnabled() {
		return classicBackgroundToggle.isOn;
	}

	public void SetSelectedItems(List<int> selectedItems, ItemSelectHelper.ItemType itemType, bool quiet) {
		if (quiet == false) PlayUISelectClick();

		string[] selectedArr = selectedItems.ConvertAll(num => num.ToString()).ToArray();
		PlayerPrefs.SetString(ItemSelectHelper.PrefKeys[(int)itemType], string.Join(",", selectedArr));

		PlayerPrefs.Save();
	}

	public string GetSelectedString(ItemSelectHelper.ItemType itemType) {
		if (PlayerPrefs.HasKey(ItemSelectHelper.PrefKeys[(int)itemType])) {
			return PlayerPrefs.GetString(ItemSelectHelper.PrefKeys[(int)itemType]);
		}
		else {
			return "0";
		}
	}

	public List<int> GetSelected(ItemSelectHelper.ItemType itemType) {
		List<int> selectedFish = null;

		try {		
			if (PlayerPrefs.HasKey(ItemSelectHelper.PrefKeys[(int)itemType])) {
				string selectedString = PlayerPrefs.GetString(ItemSelectHelper.PrefKeys[(int)itemType]);
				List<string> selected = new List<string>(selectedString.Split(','));
				selectedFish = selected.ConvertAll<int>(System.Convert.ToInt32);
			}
			else {
				List<int> i = new List<int>();
				i.Add(0);
				selectedFish = i;
			}
		}
		catch {
			List<int> i = new List<int>();
			i.Add(0);
			selectedFish = i;
		}

		return selectedFish;
	}

	public void PlayUIClick() {
		if (audioSource != null) {
			audioSource.pitch = 1.0f;
			audioSource.PlayOneShot(audioClick);
		}
	}

	public void PlayUIClose() {
		if (audioSource != null) {
			audioSource.pitch = 1.0f;
			audioSource.PlayOneShot(audioClose);
		}
	}

	public void PlayUIClickLow() {
		if (audioSource != null) {
			audioSource.pitch = 0.5f;
			audioSource.PlayOneShot(audioClick);
		}
	}

	public void PlayUIToggleClick() {
		if (audioSource != null) {
			audioSource.pitch = 1.0f;
			audioSource.PlayOneShot(audioClick);
		}
	}

	public void PlayUISelectClick() {
		if (audioSource != null) {
			audioSource.pitch = 1.0f;
			audioSource.PlayOneShot(audioSelect);
		}
	}

	public void UnlockFish() {
		System.DateTime dt = System.DateTime.Now;
		if (string.IsNullOrEmpty(cachedUnlockTime) == false) {
			System.DateTime cached = System.DateTime.Parse(cachedUnlockTime);
			if (cached > dt) dt = cached;
		}
		System.DateTime dt2 = dt.AddHours(MonoSingleton<OnlineSettings>.Instance.UnlockVideoTime.Value);
		cachedUnlockTime = dt2.ToString();
		PlayerPrefs.SetString("unlockTime", cachedUnlockTime);
		PlayerPrefs.Save();

		UpdateLockTimeText(true);
	}

	public void UnlockFishRateReward() {
		System.DateTime dt = System.DateTime.Now;
		if (string.IsNullOrEmpty(cachedUnlockTime) == false) {
			System.DateTime cached = System.DateTime.Parse(cachedUnlockTime);
			if (cached > dt) dt = cached;
		}
		System.DateTime dt2 = dt.AddHours(6);
		cachedUnlockTime = dt2.ToString();
		PlayerPrefs.SetString("unlockTime", cachedUnlockTime);
		PlayerPrefs.Save();

		UpdateLockTimeText(true);

		MonoSingleton<MenuManager>.Instance.ExitDialogue(true);
	}

	public bool IsGameUnlocked(bool ignorePaidCheck = false) {
		if (ignorePaidCheck == false) {
			if (MonoSingleton<GameSettings>.Instance.HasPaidUpgrade()) return true;
		}
		System.DateTime dt = System.DateTime.Now;
		if (string.IsNullOrEmpty(cachedUnlockTime) == false) {
			System.DateTime cached = System.DateTime.Parse(cachedUnlockTime);
			if (cached > dt) return true;
		}
		return false;
	}

	public void Update() {
		timeLockCheck += Time.deltaTime;
		if (timeLockCheck >= timeLockCheckMax) {
			timeLockCheck = 0;

			// detect fish unlock, update UI
			bool unlock = MonoSingleton<GameSettings>.Instance.IsGameUnlocked();

			if (unlock != prevFishUnlocked) {
				prevFishUnlocked = unlock;
				foreach (System.Action item in LockActions) {
					item.Invoke();
				}
				UpdateLockTimeText(unlock);
			}

		}
	}

	void UpdateLockTimeText(bool fishUnlocked) {
		if (fishUnlocked == false) {
			UnlockUntilTime.Value = string.Empty;
		}
		else {
			UnlockUntilTime.Value = Language.Get("UNLOCKED_UNTIL") + " " + cachedUnlockTime;
		}
	}
}

public class ItemSelectHelper {
	public static string[] PrefKeys = new string[5] {"selectedFishies", "selectedParticles", "selectedBG", "selectedNoOfFish", "scene"};
	public enum ItemType { Fish, Particles, Background, NumberFish, Scene};
}
