// The example's scene: it creates, in code, the objects that the game's main scene holds (the free
// edition, on Android), with the field values that the scripts read, the buttons and toggles wired
// to what they call in the game, and the texts and flags joined to the screen through the binder.
// Art is missing, so every sprite and clip is a blank placeholder with a name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Galroza.UI;
using Galroza.UI.Binding;
using Galroza.UI.Binding.Nodes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Puts together the whole scene under one inactive Root, then wakes it in one step. Tap and Show
/// let a caller press controls and read back the screen. The public fields keep the top-level
/// objects that Tap, Show and the wiring below refer to.
/// </summary>
public class AquariumScene
{
	/// <summary>
	/// Each screen is a direct child of Canvas. Tap ranks matches by the screen's position among
	/// those children, so the order of creation below matters.
	/// </summary>
	public GameObject Root, Canvas, View, Tank, MainMenu, FishMenu, SettingsMenu, Aquarium, LockedMenu, DailyReward, ExitMenu, Gate;

	/// <summary>Builds the scene inactive, as a loaded scene is before Awake, then activates it.</summary>
	public static AquariumScene Build(string settingsUrl, string connectionCheckUrl)
	{
		// Platform and resolution are set before anything is created, so they are already in place
		// when the components wake at activation.
		Application.platform = RuntimePlatform.Android;
		Screen.SetResolution(1920, 1080, true);
		var scene = new AquariumScene();
		scene.Create(settingsUrl, connectionCheckUrl);
		// Every component added while Root was inactive gets its Awake only now, after all of its
		// fields have been filled in.
		scene.Root.SetActive(true);
		return scene;
	}

	private void Create(string settingsUrl, string connectionCheckUrl)
	{
		Root = new GameObject("Scene");
		// Root goes inactive before any child exists, so components added below do not wake with
		// their fields still unset.
		Root.SetActive(false);

		var settings = Obj("Game", Root, typeof(AudioSource)).AddComponent<GameSettings>();
		var online = Obj("Online Settings", Root).AddComponent<OnlineSettings>();
		online.SettingsUrl = settingsUrl;
		online.ConnectionCheckUrl = connectionCheckUrl;
		var ads = Obj("Ads", Root, typeof(AdsInit)).AddComponent<Ads>();
		var purchaser = Obj("Purchaser", Root).AddComponent<Purchaser>();
		var unlocker = Obj("Fish Unlocker", Root).AddComponent<FishUnlocker>();
		Obj("Child Lock", Root, typeof(ChildLock));
		Obj("Launch", Root, typeof(OpenInitialMenu));
		Obj("Accelerometer", Root, typeof(AccelerometerProcess));
		var sceneManager = Obj("Scene Manager", Root).AddComponent<SceneManager>();
		var selectors = Obj("Item Selectors", Root).AddComponent<ItemSelectors>();
		var fishPooler = Obj("Fish Pooler", Root).AddComponent<FishPooler>();
		var particlePooler = Obj("Particle Pooler", Root).AddComponent<ParticlePooler>();
		var sceneSettings = Obj("Scene Settings", Root).AddComponent<SceneSettings>();
		settings.googleAnalytics = Obj("Analytics", Root).AddComponent<GoogleAnalyticsV4>();
		settings.FreeVersion = true;
		settings.Platform = GameSettings.PlatformType.Android;
		settings.enableTestLanguage = true;
		settings.audioClick = Clip("Click");
		settings.audioClose = Clip("Close");
		settings.audioSelect = Clip("Select");

		// The camera is a child of View, which carries AccelerometerRotate, so it turns with the
		// view. Show reports View's angles.
		View = Obj("View", Root, typeof(AccelerometerRotate));
		var camera = Obj("Main Camera", View, typeof(Camera), typeof(FogEnabler));
		camera.tag = "MainCamera";

		// The tank: background, sand, the scenes, the fish and the particles.
		Tank = Obj("Tank", Root);
		// The background is a 1024 by 1024 square sprite stretched by AutoStretchSprite. Show
		// reports its localScale.
		var background = Obj("Background", Tank, typeof(SpriteRenderer), typeof(AutoStretchSprite));
		background.GetComponent<SpriteRenderer>().sprite = Art("Water", 1024);
		var sand = Obj("Sand", Tank, typeof(Renderer));
		var classicBackground = Obj("Classic Background", Tank);
		classicBackground.SetActive(false);
		// The classic object starts inactive and the light rays start active. GameSettings is
		// given both lists to switch over.
		settings.enableOnClassicBackground = new[] { classicBackground };
		settings.disableOnClassicBackground = new[] { Obj("Light Rays", Tank) };
		var scenes = Obj("Scenes", Tank);
		// Select's index becomes each scene's id: Reef 0, Wreck 1, Cave 2. SceneObject loads id +
		// 1 when the object is enabled, so Wreck loads scene 2.
		sceneSettings.scenes = new[] { "Reef", "Wreck", "Cave" }.Select((name, i) => SceneObject(scenes, name, i, sceneManager)).ToArray();
		Obj("Menu Fish", Tank, typeof(Renderer), typeof(FishAI));
		fishPooler.FishCountainer = Obj("Fish", Tank);
		particlePooler.poolContainer = Obj("Particles", Tank);
		particlePooler.particleCamera = camera.GetComponent<Camera>();

		// The items to choose from, kept inactive as templates.
		var templates = Obj("Templates", Root);
		// Templates stays inactive, so its fish, particles, backdrops and numbers never run
		// themselves. They serve only as items and prefabs.
		templates.SetActive(false);
		var fishes = Obj("Fish", templates);
		foreach (string name in new[] { "Clownfish", "Angelfish", "Pufferfish", "Turtle", "Seahorse", "Shark" })
		{
			var fish = Obj(name, fishes, typeof(Renderer), typeof(Image));
			// Every fish template gets a FishAI3D with rotateSpeed 90 and a 256 by 256 preview
			// sprite on its Image.
			fish.AddComponent<FishAI3D>().rotateSpeed = 90f;
			fish.GetComponent<Image>().sprite = Art(name, 256);
		}
		// The first fish created, Clownfish, is the one selected at start.
		fishPooler.selectedFish = new List<GameObject> { fishes.transform.GetChild(0).gameObject };
		var particles = Obj("Particles", templates);
		foreach (string name in new[] { "Bubbles", "Stars", "Hearts", "Sparkles" })
		{
			// Each effect has an AudioSource holding its clip. Show later sums the sounds played
			// by the pooled systems.
			var effect = Obj(name, particles, typeof(ParticleSystem), typeof(AudioSource), typeof(Image)).AddComponent<ParticlePlayer>();
			effect.audioEffect = Clip(name);
			effect.GetComponent<Image>().sprite = Art(name, 256);
		}
		// Bubbles, the first effect created, is the prefab the particle pool instantiates.
		particlePooler.particlePrefab = particles.transform.GetChild(0).GetComponent<ParticlePlayer>();
		var backgrounds = Obj("Backgrounds", templates);
		Backdrop(backgrounds, "Ocean", new Color32(20, 90, 160, 255), new Color32(230, 210, 160, 255));
		Backdrop(backgrounds, "Lagoon", new Color32(20, 150, 130, 255), new Color32(240, 230, 190, 255));
		Backdrop(backgrounds, "Sunset", new Color32(120, 60, 150, 255), new Color32(200, 150, 120, 255));
		Backdrop(backgrounds, "Night", new Color32(10, 20, 60, 255), new Color32(90, 90, 110, 255));
		// GameOptions receives the two poolers and the background and sand objects. Show reads
		// their Renderer colours back through the GameOptions singleton.
		var options = Obj("Game Options", Root).AddComponent<GameOptions>();
		options.fishPooler = fishPooler;
		options.particlePooler = particlePooler;
		options.backgroundMaterial = background;
		options.sandMaterial = sand;
		options.defaultBackground = backgrounds.transform.GetChild(0).GetComponent<BackgroundSettings>();
		var numbers = Obj("Numbers", templates);
		// The items are created in the order 10, 5, 20, so their order in the container follows
		// that order and not a sorted one.
		foreach (int number in new[] { 10, 5, 20 })
		{
			var item = Obj(number + " Fish", numbers, typeof(Text));
			item.AddComponent<NumberOfFishSettings>().NumberOfFish = number;
			item.GetComponent<Text>().text = number.ToString();
		}

		// The screens.
		Canvas = Ui("Canvas", Root, typeof(OrientationMatch));
		Canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
		var menus = Obj("Menu Manager", Root, typeof(Animator)).AddComponent<MenuManager>();
		menus.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "Menus" };
		MainMenu = Menu("Main Menu");
		FishMenu = Menu("Fish Menu");
		var particleMenu = Menu("Particle Menu");
		var backgroundMenu = Menu("Background Menu");
		var numberMenu = Menu("Number Menu");
		var sceneMenu = Menu("Scene Menu");
		SettingsMenu = Menu("Settings Menu");
		// Aquarium is made without LogScreen. All menus start inactive.
		Aquarium = Menu("Aquarium", false);
		// The dialogues are created after every menu, so Tap prefers them over an open menu. Among
		// them, Gate is created first and so ranks lowest.
		Gate = Dialog("Parental Gate");
		LockedMenu = Dialog("Locked Menu");
		DailyReward = Dialog("Daily Reward");
		ExitMenu = Dialog("Exit Menu");
		menus.ParentalGate = Gate.AddComponent<ParentalGate>();
		// Android, the platform set in Build, is one of the two platforms listed here.
		menus.ParentalGatePlatforms = new[] { RuntimePlatform.Android, RuntimePlatform.IPhonePlayer };
		menus.ExitMenu = ExitMenu;
		menus.ExitFromMenu = MainMenu;
		menus.FishSelectMenu = FishMenu;
		menus.LockedDialog = LockedMenu;

		var splash = Ui("Splash", Canvas, typeof(CanvasGroup));
		// Splash is created last, so Tap ranks it above every other screen. It is handed MainMenu
		// for its fade.
		splash.AddComponent<SplashScreenFade>().MainMenu = MainMenu;
		Title(splash, "TITLE");

		Title(MainMenu, "MENU_MAIN");
		Button(MainMenu, "Play", () => menus.ChangeMenu(Aquarium));
		Button(MainMenu, "Fish", () => menus.ChangeMenu(FishMenu));
		Button(MainMenu, "Particles", () => menus.ChangeMenu(particleMenu));
		Button(MainMenu, "Backgrounds", () => menus.ChangeMenu(backgroundMenu));
		Button(MainMenu, "Number of Fish", () => menus.ChangeMenu(numberMenu));
		Button(MainMenu, "Scenes", () => menus.ChangeMenu(sceneMenu));
		// Gated does not act directly. A click hands its ParentalGateAction to
		// MenuManager.ShowParentalGate, and here the action is ChangeMenu with SettingsMenu as its
		// target.
		Gated(MainMenu, "Settings", ParentalGateAction.ActionType.ChangeMenu, SettingsMenu);
		// Without a holder, the binder sits on the label's own object and writes UnlockUntilTime
		// into its text.
		Bind(Label(MainMenu, "Unlocked Until", ""), "text", settings, "UnlockUntilTime");
		var buy = Gated(MainMenu, "Buy", ParentalGateAction.ActionType.OpenBuy, null);
		Bind(buy.GetComponentInChildren<Text>(true), "text", purchaser, "UnlockPermanently");
		buy.gameObject.AddComponent<FreeVersionUI>();
		var removeAds = Button(MainMenu, "Remove Ads", settings.OpenBuyRemoveAds);
		Bind(removeAds.GetComponentInChildren<Text>(true), "text", purchaser, "RemoveAds");
		// Every SetActive binding in this file passes the menu as holder, so the binder is not on
		// the object it switches. A component on an inactive object receives no Update or
		// OnEnable.
		Bind(removeAds.gameObject, "SetActive", settings, "EnableAds", MainMenu);
		Button(MainMenu, "Restore Purchases", purchaser.RestorePurchases);
		Gated(MainMenu, "Rate", ParentalGateAction.ActionType.OpenRate, null);
		Bind(Button(MainMenu, "Rate Reward", settings.OpenRateReward).gameObject, "SetActive", settings, "EnableRateReward", MainMenu);
		Bind(Gated(MainMenu, "Facebook", ParentalGateAction.ActionType.OpenFB, null).gameObject, "SetActive", online, "FacebookEnabled", MainMenu);
		// A panel holding three buttons; its visibility is bound to OtherGamesEnabled.
		var otherGames = Ui("Other Games", MainMenu);
		Button(otherGames, "Wings", settings.OpenGalrozaWings);
		Button(otherGames, "Guardians", settings.OpenAnimalGuardians);
		Button(otherGames, "Duo", settings.OpenNeoDuo);
		Bind(otherGames, "SetActive", online, "OtherGamesEnabled", MainMenu);
		var website = Ui("Website", MainMenu, typeof(Image), typeof(Button), typeof(EnableForPlatform)).AddComponent<OpenURLButtonHandler>();
		website.URL = "https://www.example.com/aquarium";
		Label(website.gameObject, "Text", "Website");
		var offline = Obj("Offline", Root).AddComponent<LogicalNot>();
		offline.Input = new BindReference { Target = online, MemberName = "InternetConnection" };
		var noConnection = Ui("No Connection", MainMenu);
		Label(noConnection, "Text", "No internet connection");
		Button(noConnection, "Retry", online.RetryCheckStatus);
		Bind(noConnection, "SetActive", offline, "Output", MainMenu);
		var exit = MainMenu.AddComponent<ExitGame>();
		Button(MainMenu, "Exit", exit.ExitClick);
		var hint = Ui("Exit Hint", MainMenu, typeof(CanvasRenderer));
		// The hint gets a CanvasRenderer and a Fader. Describe skips anything whose alpha is below
		// 0.1, so Show leaves out the faded hint.
		exit.fader = hint.AddComponent<Fader>();
		Label(hint, "Text", "Press twice to exit");
		// m_OnClick is a private UnityEvent of ExitGame, reached by reflection through Event.
		// QuitGame is added to it as a listener.
		Event(exit, "m_OnClick").AddListener(settings.QuitGame);

		// One action is shared by all five selections: it shows LockedMenu as a dialogue.
		var lockedAction = Obj("Locked Action", Root).AddComponent<ParentalGateAction>();
		lockedAction.Action = ParentalGateAction.ActionType.ShowDialogue;
		lockedAction.ActionObject = LockedMenu;
		// Fish allows several selections, has 3 free items, and is the only selection with unlocks
		// enabled, so only its creator gets an unlockable prefab.
		var fishSelect = Selection<FishItemSelect>(FishMenu, fishes, ItemSelectHelper.ItemType.Fish, true, 3, lockedAction, true);
		var moreToUnlock = Obj("More To Unlock", Root).AddComponent<LogicalNot>();
		// FishMenu has exactly one SelectItemCreator, the one made inside Selection. The search
		// includes inactive objects, so it is found while the menu is off.
		moreToUnlock.Input = new BindReference { Target = FishMenu.GetComponentInChildren<SelectItemCreator>(true), MemberName = "MaxUnlocked" };
		Bind(Label(FishMenu, "Daily Hint", "A new fish every day").gameObject, "SetActive", moreToUnlock, "Output", FishMenu);
		fishSelect.OnUnlockableSelect.AddListener(() => menus.ShowDialogue(DailyReward));
		selectors.FishSelector = fishSelect;
		// Particles and Scenes have 2 free items, Backgrounds and Number of Fish have 3. The scene
		// items are the live objects under Tank, not templates.
		selectors.ParticleSelector = Selection<ParticleItemSelect>(particleMenu, particles, ItemSelectHelper.ItemType.Particles, false, 2, lockedAction, false);
		selectors.BackgroundSelector = Selection<BackgroundItemSelect>(backgroundMenu, backgrounds, ItemSelectHelper.ItemType.Background, false, 3, lockedAction, false);
		selectors.NumberOfFishSelector = Selection<NumberOfFishItemSelect>(numberMenu, numbers, ItemSelectHelper.ItemType.NumberFish, false, 3, lockedAction, false);
		selectors.SceneSelector = Selection<SceneItemSelect>(sceneMenu, scenes, ItemSelectHelper.ItemType.Scene, false, 2, lockedAction, false);

		Title(SettingsMenu, "MENU_SETTINGS");
		// Both lambdas ignore the toggle's new value and just call the settings method, which is
		// also handed the toggle itself.
		settings.vibrationToggle = Toggle(SettingsMenu, "Vibration", on => settings.SetVibration());
		settings.classicBackgroundToggle = Toggle(SettingsMenu, "Boost Performance", on => settings.SetClassicBackground());
		Button(SettingsMenu, "Back", menus.PreviousMenu);

		Aquarium.AddComponent<LogStartGame>();
		Aquarium.AddComponent<Vibrator>();
		var aquariumEvents = Aquarium.AddComponent<BasicEvents>();
		// Showing Aquarium fires m_onEnable and so StartGame; leaving it fires EndGame.
		Event(aquariumEvents, "m_onEnable").AddListener(options.StartGame);
		Event(aquariumEvents, "m_onDisable").AddListener(options.EndGame);
		Button(Aquarium, "Exit", menus.PreviousMenu);

		var question = Label(Gate, "Question", "");
		menus.ParentalGate.QuestionText = question;
		// Each answer lambda captures its own Select parameter i, so the button Answer 1 calls
		// AnswerQuestion(1). The returned Text components become AnswersText.
		menus.ParentalGate.AnswersText = Enumerable.Range(0, 3).Select(i =>
		{
			var answer = Button(Gate, "Answer " + i, () => menus.ParentalGate.AnswerQuestion(i));
			return answer.GetComponentInChildren<Text>(true);
		}).ToArray();
		Button(Gate, "Close", () => menus.ExitDialogue(false));

		Title(LockedMenu, "MENU_LOCKED");
		// The Watch Video caption comes from WatchVideoString through a binder on the caption's
		// own object.
		Bind(Button(LockedMenu, "Watch Video", ads.ShowRewardedAd).GetComponentInChildren<Text>(true), "text", settings, "WatchVideoString");
		Bind(Label(LockedMenu, "Loading", "Loading...").gameObject, "SetActive", ads, "LoadingRewarded", LockedMenu);
		Bind(Gated(LockedMenu, "Buy", ParentalGateAction.ActionType.OpenBuy, null).GetComponentInChildren<Text>(true), "text", purchaser, "UnlockPermanently");
		Bind(Button(LockedMenu, "Rate Reward", settings.OpenRateReward).gameObject, "SetActive", settings, "EnableRateReward", LockedMenu);
		Button(LockedMenu, "Close", () => menus.ExitDialogue(false));

		Title(DailyReward, "MENU_DAILYREWARD");
		// The countdown text follows TimeRemaining, and the Collect button is shown or hidden by
		// ShowCollect.
		Bind(Label(DailyReward, "Countdown", ""), "text", unlocker, "TimeRemaining");
		Bind(Button(DailyReward, "Collect", ads.ShowDailyRewardAd).gameObject, "SetActive", unlocker, "ShowCollect", DailyReward);
		Button(DailyReward, "Close", () => menus.ExitDialogue(false));

		Title(ExitMenu, "MENU_EXIT");
		Button(ExitMenu, "Yes", settings.QuitGame);
		Button(ExitMenu, "No", () => menus.ExitDialogue(false));
	}

	/// <summary>A click on the active button or toggle named by path (its name, or parent/name); a toggle flips. Dialogues come first.</summary>
	public bool Tap(string path)
	{
		// A path such as "Main Menu/Play" becomes ["Main Menu", "Play"]. A single name matches a
		// control of that name at any depth.
		string[] names = path.Split('/');
		// GetComponentsInChildren skips inactive objects, and the interactable filter drops
		// disabled controls. The descending sort by the index of each control's screen makes the
		// screen created latest win. The sort is stable, so within one screen the first match in
		// hierarchy order is taken.
		var target = Canvas.GetComponentsInChildren<Selectable>()
			.Where(s => s.interactable && Matches(s.transform, names))
			.OrderByDescending(s => Canvas.transform.Cast<Transform>().ToList().IndexOf(ScreenOf(s.transform))).FirstOrDefault();
		// A button's onClick is invoked directly. Setting isOn on a toggle flips it, which raises
		// its onValueChanged.
		if (target is Button) ((Button)target).onClick.Invoke();
		else if (target is Toggle) ((Toggle)target).isOn = !((Toggle)target).isOn;
		// Returns false when nothing active and interactable matched; nothing is clicked then.
		return target != null;
	}

	private static bool Matches(Transform t, string[] names)
	{
		// Names are compared from the last one upward, one parent per step. A path longer than the
		// control's ancestry stops at a null parent and fails.
		for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
		{
			if (t == null || t.name != names[i]) return false;
		}
		return true;
	}

	private Transform ScreenOf(Transform t)
	{
		while (t.parent != Canvas.transform) t = t.parent;
		return t;
	}

	/// <summary>What is on screen: the active menus and dialogues with their texts, toggles and buttons, the aquarium, the background.</summary>
	public string Show()
	{
		var text = new StringBuilder();
		// Only screens whose own flag is active are listed, each under its name in brackets.
		foreach (Transform screen in Canvas.transform)
		{
			if (!screen.gameObject.activeSelf) continue;
			text.AppendLine("[" + screen.name + "]");
			Describe(screen, text);
		}
		var options = MonoSingleton<GameOptions>.Instance;
		if (Aquarium.activeSelf)
		{
			// The pooled fish are listed with "(Clone)" cut from their names, so each reads as its
			// template's name.
			foreach (Transform fish in options.fishPooler.FishCountainer.transform) text.AppendLine("  fish " + fish.name.Replace("(Clone)", "") + " at " + fish.position);
			var systems = options.particlePooler.poolContainer.GetComponentsInChildren<ParticleSystem>();
			// Adds up the live particles of every pooled system, gives the last position of the
			// first system that has any, and sums the sounds played.
			text.AppendLine("  particles emitted: " + systems.Sum(p => p.particleCount) + (systems.Any(p => p.particleCount > 0) ? " last at " + systems.First(p => p.particleCount > 0).lastPosition : "") + ", sounds played: " + systems.Sum(p => p.GetComponent<AudioSource>().played.Count));
		}
		// The first active scene object counts as the loaded scene. When none is active it reads
		// "not loaded".
		var scene = MonoSingleton<SceneSettings>.Instance.scenes.FirstOrDefault(s => s.activeSelf);
		text.AppendLine("Background " + options.backgroundMaterial.GetComponent<Renderer>().material.color + " stretched to " + options.backgroundMaterial.transform.localScale + (Camera.main.fogWhenRendered ? " with fog" : "") + ", sand " + options.sandMaterial.GetComponent<Renderer>().material.color + ", fog " + RenderSettings.fogColor);
		text.AppendLine("Scene " + (scene == null ? "not loaded" : scene.name + (scene.GetComponent<SceneId>().Classic.activeSelf ? " (classic)" : "")) + ", view turned " + View.transform.eulerAngles + ", screen turned " + Canvas.transform.eulerAngles);
		return text.ToString();
	}

	private static bool Shown(Transform parent, string name)
	{
		// Checks only direct children, by name and own active flag.
		return parent.Cast<Transform>().Any(c => c.name == name && c.gameObject.activeSelf);
	}

	private static void Describe(Transform parent, StringBuilder text)
	{
		foreach (Transform child in parent)
		{
			var canvas = child.GetComponent<CanvasRenderer>();
			// Skips inactive children and any child whose CanvasRenderer alpha is below 0.1. An
			// object without a CanvasRenderer is never skipped for alpha.
			if (!child.gameObject.activeSelf || canvas != null && canvas.GetAlpha() < 0.1f) continue;
			var button = child.GetComponent<Button>();
			var toggle = child.GetComponent<Toggle>();
			var label = child.GetComponent<Text>();
			if (button != null)
			{
				// Skip(1) drops the button's own Image, which GetComponentsInChildren returns
				// first. The first descendant with an overrideSprite gives the preview.
				var preview = child.GetComponentsInChildren<Image>().Skip(1).Select(i => i.overrideSprite).FirstOrDefault(s => s != null);
				var caption = child.GetComponentInChildren<Text>();
				// A green button image reads as selected. Lock and Gift count only when they are
				// active direct children.
				string flags = (button.image.color == Color.green ? " selected" : "") + (Shown(child, "Lock") ? " locked" : "") + (Shown(child, "Gift") ? " gift" : "");
				// The caption is printed when it differs from the name, otherwise the preview
				// sprite's name. A Play button whose text is "Play" prints just "(Play)".
				text.AppendLine("  (" + child.name + (caption != null && caption.text != child.name ? ": " + caption.text : preview != null ? ": " + preview.name : "") + flags + ")");
			}
			else if (toggle != null)
			{
				text.AppendLine("  [" + (toggle.isOn ? "x" : " ") + "] " + child.name + (toggle.interactable ? "" : " (disabled)"));
			}
			else
			{
				// Plain objects print their text if it is not empty and are then searched further.
				// Buttons and toggles are not searched, so their own labels never print twice.
				if (label != null && !string.IsNullOrEmpty(label.text)) text.AppendLine("  " + label.text);
				Describe(child, text);
			}
		}
	}

	private static GameObject SceneObject(GameObject parent, string name, int id, SceneManager sceneManager)
	{
		var go = Obj(name, parent, typeof(Image));
		go.GetComponent<Image>().sprite = Art(name, 256);
		var sceneId = go.AddComponent<SceneId>();
		sceneId.id = id;
		sceneId.Normal = Obj("Normal", go);
		sceneId.Classic = Obj("Classic", go);
		// Enabling the scene object loads scene id + 1, so Reef (id 0) loads scene 1.
		Event(go.AddComponent<BasicEvents>(), "m_onEnable").AddListener(() => sceneManager.BeginLoadScene(id + 1));
		// Scene objects start inactive, so no scene loads until one is enabled.
		go.SetActive(false);
		return go;
	}

	private static void Backdrop(GameObject parent, string name, Color32 colour, Color32 sand)
	{
		var backdrop = Obj(name, parent, typeof(Image)).AddComponent<BackgroundSettings>();
		backdrop.colour = colour;
		backdrop.sandColour = sand;
		backdrop.GetComponent<Image>().sprite = Art(name, 256);
		// The preview Image is tinted with the water colour, so each backdrop item shows its own
		// tint.
		backdrop.GetComponent<Image>().color = colour;
	}

	/// <summary>A selection menu: its ItemSelect, and a grid that SelectItemCreator fills with buttons.</summary>
	private static T Selection<T>(GameObject menu, GameObject container, ItemSelectHelper.ItemType type, bool multiselect, int free, ParentalGateAction lockedAction, bool unlocks) where T : ItemSelect
	{
		// The ItemSelect component lives on the menu object itself. Its item container is the
		// template folder, or the Scenes object.
		var select = menu.AddComponent<T>();
		select.ItemContainer = container;
		select.multiselect = multiselect;
		select.action = lockedAction;
		select.ItemSelectType = type;
		// The grid is the scroll view's content, inside a 1600 by 800 viewport.
		var scroll = Ui("Scroll View", menu).AddComponent<ScrollRect>();
		((RectTransform)scroll.transform).sizeDelta = new Vector2(1600, 800);
		var grid = Ui(type + " Grid", scroll.gameObject, typeof(GridLayoutGroup), typeof(GridLayoutScaler));
		scroll.content = (RectTransform)grid.transform;
		var creator = grid.AddComponent<SelectItemCreator>();
		creator.itemSelect = select;
		creator.ItemSelectType = type;
		creator.noOfFreeItems = free;
		creator.EnabledUnlocks = unlocks;
		var prefabs = Obj("Prefabs", menu);
		prefabs.SetActive(false);
		// The prefabs sit under an inactive folder. Item selects, Locked shows a Lock child, and
		// Unlockable is added only when unlocks is true.
		creator.prefab = ItemPrefab(prefabs, "Item", type, typeof(SetSelectAction));
		creator.freePrefab = ItemPrefab(prefabs, "Locked", type, typeof(SetLockedAction));
		Ui("Lock", creator.freePrefab);
		if (unlocks)
		{
			creator.unlockablePrefab = ItemPrefab(prefabs, "Unlockable", type, typeof(SetUnlockableAction));
			var icons = creator.unlockablePrefab.AddComponent<LockIconUpdate>();
			icons.LockIcon = Ui("Lock", creator.unlockablePrefab);
			icons.ActionIcon = Ui("Gift", creator.unlockablePrefab);
			// The Gift icon starts hidden and the Lock icon shown.
			icons.ActionIcon.SetActive(false);
		}
		var cullable = creator.prefab.AddComponent<ScrollRectItemCullable>();
		// GetChild(0) is the Preview that ItemPrefab creates first, so only the preview is listed
		// as cullable. The list is written to its field by reflection.
		Set(cullable, "CullableItems", new List<GameObject> { creator.prefab.transform.GetChild(0).gameObject });
		// Back looks up the MenuManager singleton at click time, since the manager is not passed
		// in here.
		Button(menu, "Back", () => MonoSingleton<MenuManager>.Instance.PreviousMenu());
		return select;
	}

	private static GameObject ItemPrefab(GameObject parent, string name, ItemSelectHelper.ItemType type, Type action)
	{
		var item = Ui(name, parent, typeof(Image), typeof(Button), action);
		// The action type is written into the action component's itemSelectType field by
		// reflection, whichever of the three action types it is.
		Set(item.GetComponent(action), "itemSelectType", type);
		var preview = Ui("Preview", item);
		if (type == ItemSelectHelper.ItemType.NumberFish) preview.AddComponent<TextPreview>().itemSelectType = type;
		else preview.AddComponent<ItemPreview>().itemSelectType = type;
		return item;
	}

	private GameObject Menu(string name, bool logScreen = true)
	{
		var menu = logScreen ? Ui(name, Canvas, typeof(LogScreen)) : Ui(name, Canvas);
		menu.SetActive(false);
		return menu;
	}

	private GameObject Dialog(string name)
	{
		var dialog = Ui(name, Canvas, typeof(Animator));
		dialog.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "Popup" };
		dialog.SetActive(false);
		return dialog;
	}

	private static Button Gated(GameObject parent, string name, ParentalGateAction.ActionType type, GameObject target)
	{
		var action = Ui(name, parent, typeof(Image)).AddComponent<ParentalGateAction>();
		action.Action = type;
		// Target is null for the actions that open the buy, rate and social pages; only ChangeMenu
		// passes a screen.
		action.ActionObject = target;
		var button = action.gameObject.AddComponent<Button>();
		// The closure keeps this action, so each gated button opens the gate for its own action.
		button.onClick.AddListener(() => MonoSingleton<MenuManager>.Instance.ShowParentalGate(action));
		Label(action.gameObject, "Text", name);
		return button;
	}

	private static GameObject Obj(string name, GameObject parent, params Type[] types)
	{
		// RectTransform goes to the constructor, so the object is created with it in place of a
		// plain Transform. Every other type is added afterwards in the order given.
		var go = new GameObject(name, types.Where(t => t == typeof(RectTransform)).ToArray());
		// SetParent with false keeps the local position, rotation and scale unchanged under the
		// parent.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		foreach (Type type in types.Where(t => t != typeof(RectTransform))) go.AddComponent(type);
		return go;
	}

	private static GameObject Ui(string name, GameObject parent, params Type[] types)
	{
		// Puts RectTransform first, ahead of any other types asked for.
		return Obj(name, parent, new[] { typeof(RectTransform) }.Concat(types).ToArray());
	}

	private static Text Label(GameObject parent, string name, string text)
	{
		var label = Ui(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	private static void Title(GameObject parent, string key)
	{
		// The title's text is left empty here; LocalisedString gets the key that selects its text.
		Ui("Title", parent, typeof(Text)).AddComponent<LocalisedString>().key = key;
	}

	private static Button Button(GameObject parent, string name, UnityAction onClick)
	{
		var button = Ui(name, parent, typeof(Image)).AddComponent<Button>();
		button.onClick.AddListener(onClick);
		// Every button gets a child label named Text holding the button's name. Tap and Describe
		// rely on this caption.
		Label(button.gameObject, "Text", name);
		return button;
	}

	private static Toggle Toggle(GameObject parent, string name, UnityAction<bool> onChange)
	{
		var toggle = Ui(name, parent).AddComponent<Toggle>();
		toggle.onValueChanged.AddListener(onChange);
		return toggle;
	}

	/// <summary>A binder on holder (the target's own object unless given) writing the source's member into the target's.</summary>
	private static void Bind(Object target, string member, Object source, string sourceMember, GameObject holder = null)
	{
		// The binder goes on the holder if one is given, else on the target when it is a
		// GameObject, else on the target component's object.
		var binder = (holder ?? (target as GameObject) ?? ((Component)target).gameObject).AddComponent<MemberBinder>();
		binder.Source = new BindReference { Target = source, MemberName = sourceMember };
		binder.Target = target;
		binder.TargetMember = member;
	}

	private static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	private static Sprite Art(string name, int size)
	{
		// A square texture of the given size, pivoted at its centre at 100 pixels per unit. Every
		// sprite here is 256, except the background at 1024.
		return Sprite.Create(new Texture2D(size, size) { name = name }, new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f), 100f);
	}

	/// <summary>A serialized private field, as the scene file would set it.</summary>
	private static void Set(object component, string field, object value)
	{
		// Looks up public and non-public instance fields alike by name, so private serialized
		// fields can be filled in.
		component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
	}

	private static UnityEvent Event(object component, string field)
	{
		// Reads only non-public instance fields and casts the value to UnityEvent, the type of the
		// private event fields used here.
		return (UnityEvent)component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(component);
	}
}
