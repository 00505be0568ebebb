// Each test starts a new launch of the example's scene: a reset engine, its own prefs folder, and
// settings served by the stand-in server on 127.0.0.1, as the example runs it.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
	/// <summary>The settings these tests launch with unless they say otherwise: no popup, no interstitial at the first launch.</summary>
	protected const string Settings = "{\"firstMenuPopup\": false, \"delayInterstitialsToMinAppLoads\": 1, \"facebookEnabled\": true, \"otherGamesEnabled\": true}";
	protected const float FrameTime = 1f / 30f;
	protected readonly string Folder = Path.Combine(Path.GetTempPath(), "aquarium-tests", Guid.NewGuid().ToString("N"));
	protected AquariumScene Scene;
	private SettingsServer server;

	protected string SettingsFile { get { return Path.Combine(Folder, "settings.json"); } }

	/// <summary>A launch (the prefs of earlier launches kept), waited on until the main menu shows and the first poll is in; a settings URL given serves both requests.</summary>
	protected AquariumScene Launch(string settingsJson = Settings, string settingsUrl = null)
	{
		Engine.Reset(Folder);
		File.WriteAllText(SettingsFile, settingsJson);
		// A new process starts with no store controller: the statics of the last launch are gone.
		foreach (string name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
		{
			typeof(Purchaser).GetField(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
		}
		if (server == null) server = new SettingsServer(SettingsFile);
		Scene = AquariumScene.Build(settingsUrl ?? server.SettingsUrl, settingsUrl ?? server.CheckUrl);
		Until(() => Scene.MainMenu.activeSelf && (settingsUrl != null || PlayerPrefs.HasKey("Offer")));
		return Scene;
	}

	/// <summary>Frames of game time, as the phone runs them.</summary>
	protected static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += FrameTime) Engine.Frame(FrameTime);
	}

	/// <summary>Frames until done holds (a request to the server takes real time).</summary>
	protected static void Until(Func<bool> done)
	{
		for (int i = 0; i < 600 && !done(); i++)
		{
			Engine.Frame(FrameTime);
			Thread.Sleep(2);
		}
		Assert.True(done(), "timed out");
	}

	protected void Tap(string path, float seconds = 0.7f)
	{
		Assert.True(Scene.Tap(path), "nothing to tap at " + path);
		Run(seconds);
	}

	/// <summary>Answers the parental gate rightly (or wrongly), as a parent reading the sum would.</summary>
	protected void AnswerGate(bool right = true)
	{
		ParentalGate gate = Scene.Gate.GetComponent<ParentalGate>();
		int sum = gate.QuestionText.text.Split(' ').Where(w => w.All(char.IsDigit)).Sum(int.Parse);
		int index = Array.FindIndex(gate.AnswersText, t => (t.text == sum.ToString()) == right);
		Tap("Answer " + index);
	}

	protected static GameObject Child(GameObject parent, string name)
	{
		return parent.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
	}

	/// <summary>The buttons that the grid shows now, by index.</summary>
	protected static Button Item(string grid, int index)
	{
		return GameObject.Find(grid).GetComponentsInChildren<Button>().Single(b => b.name == index.ToString());
	}

	protected static bool Printed(string text)
	{
		lock (Engine.Output) return Engine.Output.Any(line => line.Contains(text));
	}

	/// <summary>Where the first line holding text was printed (-1 if none).</summary>
	protected static int Line(string text)
	{
		lock (Engine.Output) return Engine.Output.FindIndex(line => line.Contains(text));
	}

	protected static int Count(string text)
	{
		lock (Engine.Output) return Engine.Output.Count(line => line.Contains(text));
	}

	public void Dispose()
	{
		if (server != null) server.Dispose();
		Directory.Delete(Folder, true);
	}
}
