// The app, driven from the start through the example's scene.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AppTests : SceneTest
{
	private static T Get<T>() where T : MonoSingleton<T> { return MonoSingleton<T>.Instance; }

	[Fact]
	public void StartFadesTheSplashIntoTheMainMenuAndCountsTheLaunch()
	{
		// The engine is reset before the scene is built, so the launch count starts from zero and
		// the first Launch makes it 1.
		Engine.Reset(Folder);
		Assert.StartsWith("[Splash]", AquariumScene.Build("file:///dev/null", "file:///dev/null").Show());
		Launch();
		Run(1f);
		// After one second the splash fade objects are gone; the true argument makes inactive ones
		// count too.
		Assert.Empty(Scene.Canvas.GetComponentsInChildren<SplashScreenFade>(true));
		Assert.Equal(1, Get<GameSettings>().GetLaunchCount());
		Assert.True(Printed("Advertisement.Initialize") && Printed("Store: initialized") && Get<FishUnlocker>().ShowCollect);
		// A second Launch on the same saved data adds one to the count instead of starting over.
		Launch();
		Assert.Equal(2, Get<GameSettings>().GetLaunchCount());
	}

	[Fact]
	public void MenusChangeAndGoBackAndBackOnTheMainMenuAsksToExit()
	{
		Launch();
		Tap("Particles");
		Assert.True(GameObject.Find("Particle Menu") != null && !Scene.MainMenu.activeSelf);
		Assert.True(Get<MenuManager>().GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("FadeIn"));
		// Escape is sent as a key release; each one-second run lets the menu fade finish before
		// the active flags are read.
		Engine.KeyUp(KeyCode.Escape);
		Run(1f);
		Assert.True(Scene.MainMenu.activeSelf && GameObject.Find("Particle Menu") == null);
		// On the main menu there is nothing to go back to, so a second Escape opens the Exit Menu
		// dialogue.
		Engine.KeyUp(KeyCode.Escape);
		Run(1f);
		Assert.True(Get<MenuManager>().IsShowingDialogue("Exit Menu"));
		Tap("No");
		Assert.False(Scene.ExitMenu.activeSelf);
	}

	[Fact]
	public void BackClosesAnOpenDialogueFirstAndNeverLeavesTheRootMenu()
	{
		Launch();
		Tap("Fish");
		Tap("Fish Grid/4");
		Assert.True(Scene.Gate.activeSelf);
		// With the gate open over the fish menu, Escape closes only the dialogue and the fish menu
		// stays.
		Engine.KeyUp(KeyCode.Escape);
		Run(1f);
		Assert.True(!Scene.Gate.activeSelf && Scene.FishMenu.activeSelf);
		Tap("Back");
		// The extra PreviousMenu call is made while already on the main menu and must leave it
		// shown.
		Get<MenuManager>().PreviousMenu();
		Run(1f);
		Assert.True(Scene.MainMenu.activeSelf);
	}

	[Fact]
	public void TheRightSumPerformsTheGatedActionAndAWrongOneAsksAgain()
	{
		Launch();
		Tap("Rate");
		// AnswerGate(false) gives a wrong sum: the gate stays open and no market link opens, so
		// the next answer can still pass it.
		AnswerGate(false);
		Assert.True(Scene.Gate.activeSelf && !Printed("market://"));
		AnswerGate();
		Assert.True(Printed("OpenURL: market://details?id=com.example.aquariumfree"));
		Tap("Facebook");
		AnswerGate();
		Assert.True(Printed("OpenURL: fb://"));
		Tap("Buy");
		AnswerGate();
		Assert.True(Printed("Store: purchase of fullunlock2 not paid"));
		Tap("Fish");
		// Fish Grid item 5, once past the gate, opens the locked menu instead of choosing the
		// fish.
		Tap("Fish Grid/5");
		AnswerGate();
		Assert.True(Scene.LockedMenu.activeSelf);
		Tap("Close");
		Tap("Back");
		Tap("Settings");
		AnswerGate();
		Run(1f);
		Assert.True(Scene.SettingsMenu.activeSelf && !Scene.Gate.activeSelf);
	}

	[Fact]
	public void ChosenFishAreSavedAndRestoredAtTheNextStart()
	{
		Launch();
		Tap("Fish");
		Tap("Fish Grid/1");
		Tap("Fish Grid/2");
		// Item 0 is saved as chosen although only items 1 and 2 were tapped.
		Assert.Equal("0,1,2", PlayerPrefs.GetString("selectedFishies"));
		Launch();
		Tap("Fish");
		Assert.Equal(new[] { "Clownfish", "Angelfish", "Pufferfish" }, Get<FishPooler>().selectedFish.Select(f => f.name));
		Assert.Equal(Color.green, Item("Fish Grid", 2).image.color);
	}

	[Fact]
	public void ASingleSelectKeepsOneItemAndAMultiSelectFallsBackToTheDefault()
	{
		Launch();
		Tap("Particles");
		Tap("Particles Grid/1");
		// A second tap on the same single-select item keeps it chosen instead of clearing it.
		Tap("Particles Grid/1");
		Assert.Equal("1", PlayerPrefs.GetString("selectedParticles"));
		Tap("Particles Grid/0");
		Assert.Equal("0", PlayerPrefs.GetString("selectedParticles"));
		Tap("Back");
		Tap("Fish");
		Tap("Fish Grid/1");
		// Items 1, 0 and 1 are tapped in turn; the result, 0 alone with Clownfish the only fish,
		// is the default the selection falls back to.
		Tap("Fish Grid/0");
		Tap("Fish Grid/1");
		Assert.Equal("0", PlayerPrefs.GetString("selectedFishies"));
		Assert.Equal("Clownfish", Get<FishPooler>().selectedFish.Single().name);
	}

	[Fact]
	public void ABrokenSavedSelectionReadsAsTheFirstItem()
	{
		Launch();
		// One bad entry makes the whole saved list read as item 0, not as the valid 1.
		PlayerPrefs.SetString("selectedFishies", "1,x");
		Assert.Equal(new[] { 0 }, Get<GameSettings>().GetSelected(ItemSelectHelper.ItemType.Fish));
		Assert.Equal("0", Get<GameSettings>().GetSelectedString(ItemSelectHelper.ItemType.Scene));
	}

	[Fact]
	public void ChoosingTheParticleEffectSetsThePooledPlayer()
	{
		Launch();
		Tap("Particles");
		Tap("Particles Grid/1");
		Assert.Equal("Stars", Get<ParticlePooler>().particlePrefab.name);
	}

	[Fact]
	public void ChoosingTheBackgroundFadesBackgroundSandAndFogToItsColours()
	{
		Launch();
		Tap("Backgrounds");
		// The extra second lets the colour fades end; Color32 bytes become Color by dividing each
		// by 255, so the compare is exact.
		Tap("Background Grid/2", 1f);
		var options = Get<GameOptions>();
		Assert.Equal((Color)new Color32(120, 60, 150, 255), options.backgroundMaterial.GetComponent<Renderer>().material.color);
		Assert.Equal((Color)new Color32(200, 150, 120, 255), options.sandMaterial.GetComponent<Renderer>().material.color);
		Assert.Equal((Color)new Color32(120, 60, 150, 255), RenderSettings.fogColor);
	}

	[Fact]
	public void ChoosingTheNumberOfFishSetsThePooler()
	{
		Launch();
		Tap("Number of Fish");
		// Before any choice the pooler holds 10 fish; grid item 2 gives 20, the same number its
		// preview shows.
		Assert.Equal(10, Get<FishPooler>().NumberOfFish);
		Tap("NumberFish Grid/2");
		Assert.Equal(20, Get<FishPooler>().NumberOfFish);
	}

	[Fact]
	public void ChoosingASceneShowsItInNormalOrClassicMode()
	{
		Launch();
		Tap("Scenes");
		Tap("Scene Grid/1", 1f);
		var scenes = Get<SceneSettings>().scenes;
		Assert.Equal(new[] { false, true, false }, scenes.Select(s => s.activeSelf));
		Assert.True(Child(scenes[1], "Normal").activeSelf);
		// isOn changes from false, so the toggle raises onValueChanged; SetScene is then called
		// again to show the Classic form.
		Get<GameSettings>().classicBackgroundToggle.isOn = true;
		Get<SceneSettings>().SetScene(1);
		Assert.True(Child(scenes[1], "Classic").activeSelf && !Child(scenes[1], "Normal").activeSelf);
	}

	[Fact]
	public void ItemButtonsPreviewTheirItems()
	{
		Launch();
		Tap("Fish");
		Assert.Equal("Pufferfish", Child(Item("Fish Grid", 2).gameObject, "Preview").GetComponent<Image>().overrideSprite.name);
		Tap("Back");
		Tap("Number of Fish");
		Assert.Equal("20", Child(Item("NumberFish Grid", 2).gameObject, "Preview").GetComponent<Text>().text);
	}

	[Fact]
	public void TheAquariumSharesTheChosenFishOutEvenlyAtTheirOwnDepthsAndEndingRemovesThem()
	{
		Launch();
		Tap("Fish");
		Tap("Fish Grid/1");
		Tap("Fish Grid/2");
		Tap("Back");
		Tap("Play", 1f);
		// Ten fish among three kinds split as 3 + 3 + 4, so each kind has 3 or 4 clones.
		var fish = Get<FishPooler>().FishCountainer.GetComponentsInChildren<FishAI3D>();
		Assert.Equal(10, fish.Length);
		Assert.All(new[] { "Clownfish", "Angelfish", "Pufferfish" }, n => Assert.InRange(fish.Count(f => f.name == n + "(Clone)"), 3, 4));
		// Depths are 2 + 4.8 × i for i from 1 to 10, that is 6.8, 11.6 … 50; z values are sorted,
		// so spawn order does not matter.
		Assert.Equal(Enumerable.Range(1, 10).Select(i => 2f + 4.8f * i), fish.Select(f => f.transform.position.z).OrderBy(z => z), new FloatComparer());
		Assert.Single(Get<ParticlePooler>().poolContainer.GetComponentsInChildren<ParticlePlayer>());
		Assert.Contains("event StartGame / NoOfFish: 0", Get<GameSettings>().googleAnalytics.Logged);
		Tap("Aquarium/Exit", 1f);
		Assert.Empty(Get<FishPooler>().FishCountainer.GetComponentsInChildren<FishAI3D>());
		Assert.Empty(Get<ParticlePooler>().poolContainer.GetComponentsInChildren<ParticlePlayer>());
	}

	[Fact]
	public void FishSwimToRandomPointsAndTowardATap()
	{
		Launch();
		// Seeding the random numbers makes the random swim points the same on every run.
		Random.InitState(1);
		Tap("Play", 3f);
		var fish = Get<FishPooler>().FishCountainer.GetComponentsInChildren<FishAI3D>();
		Assert.All(fish, f => Assert.NotEqual(0f, f.transform.position.x));
		var tap = Camera.main.ScreenToWorldPoint(new Vector3(1900, 1060, 0));
		// Distances are taken in the x-y plane by casting to Vector2, since the fish sit at
		// different depths.
		float before = fish.Average(f => Vector3.Distance((Vector2)f.transform.position, tap));
		foreach (FishAI3D f in fish) f.chanceToMoveFactor = 1f;
		Engine.Touch(new Vector2(1900, 1060));
		Run(2.5f);
		Assert.True(fish.Average(f => Vector3.Distance((Vector2)f.transform.position, tap)) < before - 2f);
		var menuFish = Scene.Tank.GetComponentInChildren<FishAI>();
		Vector3 start = menuFish.transform.position;
		Run(0.1f);
		// The menu fish must move at least 0.01 in 0.1 s and at most maxSpeed × 0.2, twice what
		// full speed covers in that time.
		Assert.InRange(Vector3.Distance(start, menuFish.transform.position), 0.01f, menuFish.maxSpeed * 0.2f);
	}

	[Fact]
	public void ATouchSendsParticlesAndASoundOncePerInterval()
	{
		Launch();
		Tap("Play", 2.5f);
		var player = Get<ParticlePooler>().poolContainer.GetComponentInChildren<ParticlePlayer>();
		// Two touches half a second apart give one burst of 10 particles and one Bubbles sound, so
		// the interval exceeds 0.5 s; a touch 2 s later adds a second burst, 20 in all.
		Engine.Touch(new Vector2(960, 540), new Vector2(100, 100));
		Run(0.5f);
		Engine.Touch(new Vector2(960, 540));
		Run(FrameTime);
		Assert.Equal(10, player.GetComponent<ParticleSystem>().particleCount);
		Assert.Equal(new[] { "Bubbles" }, player.GetComponent<AudioSource>().played.Select(c => c.name));
		Run(2f);
		Engine.Touch(new Vector2(960, 540));
		Run(FrameTime);
		Assert.Equal(20, player.GetComponent<ParticleSystem>().particleCount);
	}

	[Fact]
	public void TouchesVibrateOncePerIntervalWhileTheSavedSettingIsOn()
	{
		Launch();
		Tap("Play", 1f);
		Engine.Touch(new Vector2(10, 10));
		Run(FrameTime);
		// A touch one frame after the first does not vibrate again.
		Engine.Touch(new Vector2(10, 10));
		Run(FrameTime);
		Assert.Equal(1, Count("vibrate(100)"));
		Get<GameSettings>().vibrationToggle.isOn = false;
		Assert.Equal(0, PlayerPrefs.GetInt("vibration"));
		// Waiting 0.2 s first means the missing vibration comes from the setting, not the
		// interval.
		Run(0.2f);
		Engine.Touch(new Vector2(10, 10));
		Run(FrameTime);
		Assert.Equal(1, Count("vibrate(100)"));
		Launch();
		Assert.False(Get<GameSettings>().IsVibrationEnabled());
	}

	[Fact]
	public void TheClassicBackgroundSettingSwapsObjectsAndRefreshesTheScene()
	{
		Launch();
		Tap("Settings");
		AnswerGate();
		// Boost Performance saves classicBackground = 1, swaps Light Rays for Classic Background
		// and refreshes scene 0 to its Classic form.
		Tap("Boost Performance");
		Assert.Equal(1, PlayerPrefs.GetInt("classicBackground"));
		Assert.True(Child(Scene.Tank, "Classic Background").activeSelf && !Child(Scene.Tank, "Light Rays").activeSelf);
		Assert.True(Child(Get<SceneSettings>().scenes[0], "Classic").activeSelf);
	}

	[Fact]
	public void TiltingTurnsTheViewAndLyingFlatSnapsItToAQuarter()
	{
		Launch();
		// The third Assert.Equal argument is decimal places, so angles are checked to 0.1 or 1
		// degree; lying flat, (0, 0, −1), snaps the view to 90.
		Engine.Tilt(new Vector3(-0.3f, 0f, -0.95f));
		Run(1f);
		Assert.Equal(0f, Scene.View.transform.eulerAngles.z, 1);
		Engine.Tilt(new Vector3(-0.866f, -0.5f, 0f));
		Run(1f);
		Assert.Equal(60f, Scene.View.transform.eulerAngles.z, 0);
		Engine.Tilt(new Vector3(0f, 0f, -1f));
		Run(1f);
		Assert.Equal(90f, Scene.View.transform.eulerAngles.z, 0);
		Engine.Orient(DeviceOrientation.LandscapeLeft);
		Run(FrameTime);
		Assert.Equal(180f, Scene.Canvas.transform.eulerAngles.z, 0);
	}

	[Fact]
	public void TheScreenIsFittedAndDisplayHelpersApply()
	{
		Launch();
		var background = Child(Scene.Tank, "Background");
		// Expected x scale is 10 × (16/9) / 10.24 ≈ 1.74, and y equals x, so the background keeps
		// its aspect.
		Assert.Equal(10f * 16f / 9f / 10.24f, background.transform.localScale.x, 2);
		Assert.Equal(background.transform.localScale.x, background.transform.localScale.y, 3);
		// A 1024 × 512 sprite at 100 pixels per unit is 5.12 units tall, so after a frame y
		// becomes 10 / 5.12 ≈ 1.95 and x follows.
		background.GetComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(1024, 512), new Rect(0, 0, 1024, 512), new Vector2(0.5f, 0.5f), 100f);
		Run(FrameTime);
		Assert.Equal(10f / 5.12f, background.transform.localScale.y, 2);
		Assert.Equal(background.transform.localScale.x, background.transform.localScale.y, 3);
		Assert.True(Camera.main.fogWhenRendered && !RenderSettings.fog);
		Assert.True(GameObject.Find("Website") != null);
		// At 960 × 540 cell size and spacing are 50 × 50, against the defaults of 100 × 100 and
		// zero, so the app sets both.
		Screen.SetResolution(960, 540, true);
		Tap("Fish");
		var grid = GameObject.Find("Fish Grid").GetComponent<GridLayoutGroup>();
		Assert.Equal(new Vector2(50, 50), grid.cellSize);
		Assert.Equal(new Vector2(50, 50), grid.spacing);
		// Moving the scroll content 5000 up hides item 0's preview; moving it back shows it again.
		GameObject.Find("Scroll View").GetComponent<ScrollRect>().content.localPosition = new Vector3(0, 5000, 0);
		Run(FrameTime);
		Assert.False(Child(Item("Fish Grid", 0).gameObject, "Preview").activeSelf);
		GameObject.Find("Scroll View").GetComponent<ScrollRect>().content.localPosition = Vector3.zero;
		Run(FrameTime);
		Assert.True(Child(Item("Fish Grid", 0).gameObject, "Preview").activeSelf);
	}

	/// <summary>
	/// GetHashCode is 0 for every value so equality always falls to Equals, which accepts a
	/// difference under 0.01.
	/// </summary>
	private class FloatComparer : System.Collections.Generic.IEqualityComparer<float>
	{
		public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 0.01f; }
		public int GetHashCode(float f) { return 0; }
	}
}
