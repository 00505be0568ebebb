// The utilities.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Galroza.Utils;
using UnityEngine;
using Xunit;

public class UtilsTests : SceneTest
{
	/// <summary>
	/// Three values, so adjustments that step past either end show the wrap.
	/// </summary>
	private enum Tide { Low, Rising, High }

	public UtilsTests()
	{
		Engine.Reset(Folder);
	}

	[Fact]
	public void CollectionsDictionariesListsAndEnumsFollowTheirRules()
	{
		var list = Enumerable.Range(0, 20).ToList();
		// A fixed seed keeps the shuffle repeatable; the assert needs the order changed and the
		// same 20 numbers kept.
		Random.InitState(3);
		CollectionUtils.Shuffle(list);
		Assert.True(!list.SequenceEqual(Enumerable.Range(0, 20)) && list.OrderBy(i => i).SequenceEqual(Enumerable.Range(0, 20)));

		var counts = new DictionaryWithDefault<string, int>();
		Assert.Equal(0, counts["fish"]);
		// Reading a missing key returns 0 and also adds the key, so Count becomes 1.
		Assert.True(counts.ContainsKey("fish") && counts.Count == 1);
		var lists = new DictionaryWithNew<string, List<int>>();
		lists["reef"].Add(1);
		lists["reef"].Add(2);
		// The first read creates the list and later reads return that same list, so both adds land
		// in it.
		Assert.Equal(new[] { 1, 2 }, lists["reef"]);

		var recent = new LimitedSizeList<int>(3);
		foreach (int i in Enumerable.Range(1, 5)) recent.Add(i);
		// Only the last three added are kept: 1 and 2 are pushed out.
		Assert.Equal(new[] { 3, 4, 5 }, recent);
		recent.EnforceNewMaxSize(0);
		// Shrinking to 0 still keeps the newest item.
		Assert.Equal(new[] { 5 }, recent);

		Assert.Equal(Tide.Low, EnumUtils.AdjustValue(Tide.High, 1));
		Assert.Equal(Tide.High, EnumUtils.AdjustValue(Tide.Low, -1));
		// Steps wrap around the three values: 0 - 5 = -5, which wraps to index 1, Rising.
		Assert.Equal(Tide.Rising, EnumUtils.AdjustValue(Tide.Low, -5));
		Tide tide = Tide.Low;
		EnumUtils.AdjustValue(ref tide, 2);
		Assert.Equal(Tide.High, tide);
		// The lower-case name yields Low, the first value, not Rising.
		Assert.Equal(Tide.Low, EnumUtils.SafeParse<Tide>("rising"));
	}

	[Fact]
	public void JsonAndXmlNodesReadNestedObjectsAndLists()
	{
		Hashtable json = JSON.ParseJSON("{\"fish\":{\"name\":\"Nemo\",\"fins\":3},\"tanks\":[\"reef\",{\"size\":\"big\"},[\"a\",\"b\"]],\"last\":true}");
		Assert.Equal("Nemo", ((Hashtable)json["fish"])["name"]);
		// Numbers and booleans come back as strings, so fins reads "3" and last reads "true".
		Assert.Equal("3", ((Hashtable)json["fish"])["fins"]);
		var tanks = (ArrayList)json["tanks"];
		Assert.Equal("reef", tanks[0]);
		Assert.Equal("big", ((Hashtable)tanks[1])["size"]);
		Assert.Equal(new object[] { "a", "b" }, ((ArrayList)tanks[2]).ToArray());
		Assert.Equal("true", json["last"]);
		Assert.Equal(3, json.Count);
		json = JSON.ParseJSON("{\"reefs\":[],\"fish\":{\"name\":\"Dory\"}}");
		// An empty array parses to an empty list, and the key after it is still read.
		Assert.Empty((ArrayList)json["reefs"]);
		Assert.Equal(2, json.Count);

		var tank = new XMLNode { { "name", "reef" } };
		var fish = new XMLNodeList { new XMLNode { { "name", "Nemo" } }, new XMLNode { { "name", "Dory" } } };
		var root = new XMLNode { { "tank", tank }, { "fish", fish } };
		// A path splits on '>' and a number selects an item in a node list: "fish>1>name" reaches
		// the second fish.
		Assert.Equal("Dory", root.GetValue("fish>1>name"));
		Assert.Same(fish, root.GetNodeList("fish"));
		Assert.Same(tank, root.GetNode("tank"));
		Assert.Equal("reef", root.GetValue("tank>name"));
		Assert.Same(fish, new XMLNode { { "sea", root } }.GetNodeList("sea>fish"));
		Assert.Equal("reef", root.GetValue("tank>name>first"));
		// A path longer than the tree stops at the last value found, "reef", and prints what it
		// reached.
		Assert.True(Printed("xml path search truncated. Wanted: tank>name>first got: >tank>name"));
	}

	/// <summary>
	/// The state machine finds these private methods by name, as a phase, an underscore and a
	/// state; Tide has no Update_High, so Update in High adds nothing.
	/// </summary>
	private class Diver
	{
		public readonly StateMachine<Tide> Machine;
		public readonly List<string> Calls = new List<string>();

		public Diver() { Machine = new StateMachine<Tide>(this); }

		void Enter_Low() { Calls.Add("enter Low"); }
		void Update_Low() { Calls.Add("update Low"); }
		void Exit_Low() { Calls.Add("exit Low"); }
		void Enter_High() { Calls.Add("enter High from " + Machine.getPreviousState()); }
		void LateUpdate_High() { Calls.Add("late High"); }
		int Depth_High() { return 30; }
	}

	[Fact]
	public void AStateMachineEntersUpdatesAndExitsInOrder()
	{
		var diver = new Diver();
		// With no state set the first change goes to Low, the first value, giving the "exit Low",
		// "enter Low" pair at the start of the expected list.
		diver.Machine.UpdateStateChanges();
		diver.Machine.Update();
		diver.Machine.SetState(Tide.High, false);
		Assert.True(diver.Machine.HasPendingState());
		diver.Machine.UpdateStateChanges();
		diver.Machine.Update();
		diver.Machine.LateUpdate();
		// Setting High again while already in High adds no further calls.
		diver.Machine.SetState(Tide.High, false);
		diver.Machine.UpdateStateChanges();
		Assert.Equal(new[] { "exit Low", "enter Low", "update Low", "exit Low", "enter High from Low", "late High" }, diver.Calls);
		diver.Machine.RegisterExtendedMethod("Depth");
		bool valid;
		// An extended method is found the same way: in High, Depth_High returns 30 and valid is
		// true.
		Assert.Equal(30, diver.Machine.CallExtendedMethod<int>("Depth", out valid, null));
		Assert.True(valid);
		// An int state type is refused with an ArgumentException.
		Assert.Throws<System.ArgumentException>(() => new StateMachine<int>(diver));
		var swimmer = new Diver();
		swimmer.Machine.SetState(Tide.Rising, false);
		swimmer.Machine.UpdateStateChanges();
		swimmer.Machine.UpdateStateChanges();
		// A second UpdateStateChanges with nothing pending keeps Low as the previous state.
		Assert.Equal(Tide.Low, swimmer.Machine.getPreviousState());
	}

	[Fact]
	public void ObjectCoroutineNetworkScreenResourceAndReflectUtilitiesWork()
	{
		var root = new GameObject("Tank");
		var reef = new GameObject("Reef");
		reef.transform.SetParent(root.transform);
		var fish = new GameObject("Fish");
		fish.transform.SetParent(reef.transform);
		fish.SetActive(false);
		fish.AddComponent<AudioSource>();
		Assert.Equal("Tank/Reef/Fish", ObjectUtils.GetGameObjectPath(fish));
		Assert.Same(fish, ObjectUtils.FindInChildren(root, "Fish"));
		Assert.NotNull(ObjectUtils.GetComponentInChildren<AudioSource>(root));
		// Fish is still inactive here: the asserts expect GetComponentInChildren to find its
		// AudioSource and GetComponentInSelfOrChildren not to.
		Assert.Null(ObjectUtils.GetComponentInSelfOrChildren<AudioSource>(root));
		// The search starts above the object: the root has no parent and gives null, while Reef
		// gets the root's transform.
		Assert.Null(ObjectUtils.GetComponentInParent<Transform>(root));
		Assert.Same(root.transform, ObjectUtils.GetComponentInParent<Transform>(reef));
		// EnsureComponent gives true only when it adds the component, so the second call gives
		// false.
		Assert.True(ObjectUtils.EnsureComponent<Camera>(reef) && !ObjectUtils.EnsureComponent<Camera>(reef));
		Assert.Same(reef.GetComponent<Camera>(), ObjectUtils.FindComponentInTree<Camera>(root));
		ObjectUtils.SetLayerRecursively(root, "UI");
		Assert.Equal(5, fish.layer);
		ObjectUtils.SetChildrenActive(reef, true);
		Assert.True(fish.activeInHierarchy);
		Assert.Single(ObjectUtils.FindObjectsOfType<AudioSource>());
		var copy = ObjectUtils.SpawnPrefab(fish, root.transform);
		Assert.True(copy.name == "Fish(Clone)" && copy.transform.parent == root.transform);
		ObjectUtils.DestroyChildren(root);
		// Reef and the copy are still children right after DestroyChildren; they are gone only
		// after a frame.
		Assert.Equal(2, root.transform.childCount);
		Run(FrameTime);
		Assert.Equal(0, root.transform.childCount);

		var order = new List<string>();
		CoroutineUtils.Delay(() => order.Add("delay"), 0.5f);
		CoroutineUtils.OnFrameEnd(() => order.Add("frame end"));
		CoroutineUtils.OnFixedUpdate(() => order.Add("fixed"), 0f);
		Run(FrameTime);
		Run(0.5f);
		// The fixed update runs before the end of the frame, and the half-second delay runs last.
		Assert.Equal(new[] { "fixed", "frame end", "delay" }, order);

		bool connected = false;
		NetworkUtils.forceBrokenInternet = true;
		Assert.False(NetworkUtils.NetworkAvailable());
		NetworkUtils.forceBrokenInternet = false;
		CoroutineUtils.Instance.StartCoroutine(Poll(() => connected = true));
		Run(0.9f);
		Assert.False(connected);
		Run(0.2f);
		// PollForConnection finishes between 0.9 and 1.1 seconds after it starts.
		Assert.True(connected);

		Screen.SetResolution(1080, 1080, true);
		// A square screen does not count as landscape.
		Assert.False(ScreenUtils.GetIsLandscape());
		Application.platform = RuntimePlatform.Android;
		Assert.Equal("android", ResourceUtils.GetPlatformIdentifier());
		Assert.Equal("osx", ResourceUtils.GetPlatformIdentifier(RuntimePlatform.OSXEditor));
		string path, name;
		ResourceUtils.SplitPathAndName("a/b/c", out path, out name);
		// The leaf of a path ending in '/' is the empty string.
		Assert.True(path == "a/b" && name == "c" && ResourceUtils.GetResourceLeafName("a/b/") == string.Empty);

		var reflect = new GameObject("Reflector");
		reflect.SetActive(false);
		// The field is set while the object is inactive, so the Camera is in place before the
		// component is enabled; one frame later its fields are printed.
		typeof(ComponentReflect).GetField("m_component", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(reflect.AddComponent<ComponentReflect>(), reflect.AddComponent<Camera>());
		reflect.SetActive(true);
		Run(FrameTime);
		Assert.True(Printed("Field info for: Reflector") && Printed("orthographicSize - Single"));
	}

	private static IEnumerator Poll(System.Action done)
	{
		yield return NetworkUtils.PollForConnection();
		done();
	}

	[Fact]
	public void MathColourStringAndTimeUtilitiesComputeTheirResults()
	{
		var ease = new MathUtils.FloatFromTo(0f, 10f, 2f);
		Assert.Equal(7.5f, ease.Evaluate(0.5f));
		// An input past 2 gives the end value, 10.
		Assert.Equal(10f, ease.Evaluate(3f));
		Assert.Equal(new Color(0f, 1f, 1f), ColorUtils.HsvToRgb(0.5f, 1f, 1f));
		// Hue 1 gives red, the same as hue 0.
		Assert.Equal(new Color(1f, 0f, 0f), ColorUtils.HsvToRgb(1f, 1f, 1f));
		Assert.Equal(Color.black, ColorUtils.HsvToRgb(0.3f, 1f, 0f));
		// With saturation 0 every channel equals the value, 0.5.
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), ColorUtils.HsvToRgb(0.3f, 0f, 0.5f));
		Assert.Equal(3, StringUtils.GetStringArgsCount("{0} {1} {0}"));
		Assert.Equal(2, StringUtils.GetStringArgsUniqueCount("{0} {1} {0}"));
		// The assert expects an escaped brace, as in "{{0}", not to count as a placeholder.
		Assert.Equal(0, StringUtils.GetStringArgsCount("{{0}"));
		// 86400000 ms is one day after the Unix epoch, so 2 January 1970 UTC.
		Assert.Equal(new System.DateTime(1970, 1, 2, 0, 0, 0, System.DateTimeKind.Utc), TimeUtils.FromUnixTime(86400000L));
		Assert.Equal(86400000L, TimeUtils.ToUnixTime(86400000UL.FromUnixTime()));
	}
}
