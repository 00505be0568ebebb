// Stand-in for Unity's runtime services: time, input, screen, application, system info, the log,
// PlayerPrefs (kept in a JSON file), JsonUtility, WWW (a real GET off the main thread), Resources
// (files beside the program) and additive scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		/// <summary>
		/// Same as time here, since no scene load resets it, while in Unity it restarts from zero
		/// when a level loads.
		/// </summary>
		public static float timeSinceLevelLoad { get { return time; } }
		/// <summary>
		/// Grows by the step each frame is given, not by the wall clock as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void Reset()
		{
			deltaTime = time = realtimeSinceStartup = 0f;
			frameCount = 0;
			timeScale = 1f;
		}

		internal static void Advance(float unscaledDeltaTime)
		{
			frameCount++;
			realtimeSinceStartup += unscaledDeltaTime;
			deltaTime = unscaledDeltaTime * timeScale;
			time += deltaTime;
		}
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
	}

	public static class Input
	{
		private static List<Touch> touches = new List<Touch>();
		private static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration { get; internal set; }
		public static DeviceOrientation deviceOrientation { get; internal set; }

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		/// <summary>"Fire1" is the mouse button; a touch here is a finger, not a click.</summary>
		public static bool GetButtonDown(string buttonName) { return false; }

		internal static void Reset()
		{
			touches.Clear();
			keysUp.Clear();
			acceleration = new Vector3(0f, 0f, -1f);
			deviceOrientation = DeviceOrientation.Unknown;
		}

		internal static void Touches(Vector2[] positions)
		{
			touches = positions.Select((p, i) => new Touch { fingerId = i, position = p }).ToList();
			if (positions.Length > 0) mousePosition = positions[0];
		}

		internal static void KeyUp(KeyCode key) { keysUp.Add(key); }

		internal static void EndFrame()
		{
			touches.Clear();
			keysUp.Clear();
		}
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }

		/// <summary>
		/// fullscreen is ignored, and width and height stay 0 until this is first called, unlike
		/// Unity, where they give the window's size.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>Set by the host: the platform the game runs on.</summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate = -1;
		public static bool isPlaying { get { return true; } }

		/// <summary>Set once Quit has been called; the host stops then.</summary>
		public static bool quitRequested { get; private set; }

		internal static void Reset()
		{
			platform = RuntimePlatform.LinuxPlayer;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			quitRequested = false;
		}

		/// <summary>
		/// Only prints the address, while Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("Application.OpenURL: " + url); }

		public static void Quit()
		{
			Engine.Print("Application.Quit");
			quitRequested = true;
		}
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message + ""); }
		public static void LogWarning(object message) { Engine.Print("WARNING: " + message); }
		public static void LogError(object message) { Engine.Print("ERROR: " + message); }
		public static void LogException(Exception exception) { Engine.Print("EXCEPTION: " + exception); }
	}

	public static class PlayerPrefs
	{
		private static string file;
		private static Dictionary<string, object> prefs = new Dictionary<string, object>();

		internal static void Load(string path)
		{
			file = path;
			prefs = new Dictionary<string, object>();
			if (!File.Exists(path)) return;
			foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
			{
				prefs[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? (object)pair.Value.GetInt32() : pair.Value.GetString();
			}
		}

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		/// <summary>Every change is written at once, so Save has nothing left to do.</summary>
		public static void Save() { }

		private static void Set(string key, object value)
		{
			prefs[key] = value;
			if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(prefs));
		}
	}

	public static class JsonUtility
	{
		private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		/// <summary>Text that is not JSON throws ArgumentException, as Unity's parser does.</summary>
		public static T FromJson<T>(string json)
		{
			// Unlike Unity's JsonUtility, this also fills public properties and leaves private
			// [SerializeField] fields unset.
			try { return JsonSerializer.Deserialize<T>(json, options); }
			catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
		}
	}

	public class WWW : CustomYieldInstruction
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private volatile bool done;

		public string error { get; private set; }
		public string text { get; private set; }
		public bool isDone { get { return done; } }
		public override bool keepWaiting { get { return !done; } }

		public WWW(string url)
		{
			text = string.Empty;
			Task.Run(async () =>
			{
				try
				{
					if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
					{
						text = File.ReadAllText(new Uri(url).LocalPath);
					}
					else
					{
						HttpResponseMessage response = await client.GetAsync(url);
						text = await response.Content.ReadAsStringAsync();
						if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					error = e.Message;
				}
				done = true;
			});
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>A text file from the Resources folder beside the program, as a TextAsset, or null.</summary>
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string name = Path.GetFileName(path);
			string found = Directory.Exists(folder) ? Directory.GetFiles(folder, name + ".*").FirstOrDefault() : null;
			return found == null ? null : new TextAsset { name = name, text = File.ReadAllText(found) };
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.Typed(type, Engine.LiveComponents().Where(type.IsInstanceOfType)); }
	}

	public class AsyncOperation : CustomYieldInstruction
	{
		private readonly int doneFrame = Time.frameCount + 1;

		/// <summary>
		/// Never read: isDone turns true a frame later either way, while Unity holds a scene load
		/// short of done as long as this is false.
		/// </summary>
		public bool allowSceneActivation = true;
		public bool isDone { get { return Time.frameCount >= doneFrame; } }
		public override bool keepWaiting { get { return !isDone; } }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	/// <summary>Scenes are not written: loading one records its index and is done the next frame.</summary>
	public static class SceneManager
	{
		internal static readonly List<int> loadedScenes = new List<int>();

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
		{
			// Single only empties the list, and objects already present stay, whereas Unity
			// unloads the scenes that were open before.
			if (mode == LoadSceneMode.Single) loadedScenes.Clear();
			loadedScenes.Add(sceneBuildIndex);
			Engine.Print("SceneManager: load scene " + sceneBuildIndex + " (" + mode + ")");
			return new AsyncOperation();
		}

		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
		{
			loadedScenes.Remove(sceneBuildIndex);
			Engine.Print("SceneManager: unload scene " + sceneBuildIndex);
			return new AsyncOperation();
		}
	}
}
