// Stand-in for the Unity player loop. It is not part of Unity's API: the host (the example or a
// test) calls it to reset the engine, run frames, feed input and pause the app; the rest of the
// stand-in calls it to send messages by name, run coroutines, destroy and copy objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private static List<GameObject> objects = new List<GameObject>();
		private static List<Component> components = new List<Component>();
		private static List<Coroutine> coroutines = new List<Coroutine>();
		private static List<Object> destroyQueue = new List<Object>();
		private static List<Action> nextFrame = new List<Action>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Every line printed through the stand-ins, in order.</summary>
		public static readonly List<string> Output = new List<string>();

		public static void Print(string line)
		{
			lock (Output) Output.Add(line);
			Console.WriteLine(line);
		}

		/// <summary>Raised at the end of Reset, so that the stand-ins of the plugins start again too.</summary>
		public static event Action Resetting;

		/// <summary>Destroys everything and starts again from an empty scene, with the prefs kept in prefsFolder.</summary>
		public static void Reset(string prefsFolder)
		{
			foreach (GameObject go in objects) go.destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			objects = new List<GameObject>();
			components = new List<Component>();
			coroutines = new List<Coroutine>();
			destroyQueue = new List<Object>();
			nextFrame = new List<Action>();
			lock (Output) Output.Clear();
			Time.Reset();
			Input.Reset();
			Application.Reset();
			RenderSettings.fog = false;
			RenderSettings.fogColor = Color.gray;
			LightmapSettings.lightmaps = new LightmapData[0];
			SceneManagement.SceneManager.loadedScenes.Clear();
			Screen.SetResolution(1920, 1080, true);
			Directory.CreateDirectory(prefsFolder);
			PlayerPrefs.Load(Path.Combine(prefsFolder, "PlayerPrefs.json"));
			if (Resetting != null) Resetting();
		}

		/// <summary>Runs one frame of deltaTime seconds: the plugins' answers, Start, FixedUpdate, Update, coroutines, LateUpdate, rendering, end of frame and destruction.</summary>
		public static void Frame(float deltaTime)
		{
			Time.Advance(deltaTime);
			List<Action> due = nextFrame;
			nextFrame = new List<Action>();
			foreach (Action action in due) action();
			RunStarts();
			// FixedUpdate and its coroutines run exactly once per frame whatever deltaTime is,
			// while Unity runs them once per fixed timestep, which can be zero or several times in
			// a frame.
			Broadcast("FixedUpdate");
			Resume(typeof(WaitForFixedUpdate));
			Broadcast("Update");
			Resume(null);
			Broadcast("LateUpdate");
			// Cameras render in the order their components were registered, not sorted by
			// Camera.depth as in Unity.
			foreach (Camera camera in LiveComponents().OfType<Camera>().Where(c => c.isActiveAndEnabled).ToArray())
			{
				camera.gameObject.SendMessage("OnPreRender");
				camera.Render();
				camera.gameObject.SendMessage("OnPostRender");
			}
			Resume(typeof(WaitForEndOfFrame));
			// Queued destruction happens only after rendering and end-of-frame coroutines, so a
			// destroyed object is still drawn this frame; Unity destroys after the Update loop and
			// before rendering.
			DestroyQueued();
			Input.EndFrame();
		}

		/// <summary>For the stand-ins of the plugins: runs action at the start of the next frame, as a plugin hands back its answers after the fact.</summary>
		public static void NextFrame(Action action) { nextFrame.Add(action); }

		public static void Touch(params Vector2[] positions) { Input.Touches(positions); }
		public static void KeyUp(KeyCode key) { Input.KeyUp(key); }
		public static void Tilt(Vector3 acceleration) { Input.acceleration = acceleration; }
		public static void Orient(DeviceOrientation orientation) { Input.deviceOrientation = orientation; }

		/// <summary>The app goes to the background (true) or comes back (false).</summary>
		public static void Pause(bool paused)
		{
			foreach (GameObject go in LiveObjects().ToArray()) go.SendMessage("OnApplicationPause", paused);
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void Register(Component c) { components.Add(c); }
		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(o => !o.destroyed); }
		internal static IEnumerable<Component> LiveComponents() { return components.Where(c => !c.destroyed); }

		internal static Object[] Typed(Type type, IEnumerable<Component> found)
		{
			Component[] list = found.ToArray();
			Array array = Array.CreateInstance(type, list.Length);
			Array.Copy(list, array, list.Length);
			return (Object[])array;
		}

		private static MethodInfo Method(Type type, string name)
		{
			MethodInfo method;
			if (methods.TryGetValue((type, name), out method)) return method;
			for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				method = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			}
			return methods[(type, name)] = method;
		}

		/// <summary>Calls a message by name, as Unity does: an exception is logged and the frame goes on.</summary>
		internal static void Call(Component target, string name, object argument = null)
		{
			MethodInfo method = Method(target.GetType(), name);
			if (method == null) return;
			try
			{
				object result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
				// Any message that returns an IEnumerator is started as a coroutine here, Awake,
				// OnEnable and Update included; Unity allows this for Start and some event
				// messages but not for those.
				if (result is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		private static void Broadcast(string name)
		{
			foreach (Behaviour b in LiveComponents().OfType<Behaviour>().ToArray())
			{
				if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, name);
			}
		}

		private static void RunStarts()
		{
			Behaviour[] pending;
			while ((pending = LiveComponents().OfType<Behaviour>().Where(b => b.awoken && !b.started && b.isActiveAndEnabled).ToArray()).Length > 0)
			{
				foreach (Behaviour b in pending)
				{
					if (b.started || !b.isActiveAndEnabled) continue;
					b.started = true;
					Call(b, "Start");
				}
			}
		}

		internal static void Wake(Component c)
		{
			var b = c as Behaviour;
			if (b == null || b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, "OnEnable");
		}

		/// <summary>Sends Awake/OnEnable or OnDisable down the tree when an object's active state in the hierarchy changes.</summary>
		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool isActive = go.activeInHierarchy;
			if (isActive != wasActive) Propagate(go, isActive);
		}

		private static void Propagate(GameObject go, bool isActive)
		{
			foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
			{
				if (go.activeInHierarchy != isActive) return;
				if (isActive && !b.awoken) Wake(b);
				else if (b.awoken && b.enabled) Call(b, isActive ? "OnEnable" : "OnDisable");
			}
			if (!isActive) coroutines.RemoveAll(r => r.owner.gameObject == go);
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf) Propagate(child.gameObject, isActive);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var coroutine = new Coroutine(owner, routine);
			coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		internal static void StopCoroutines(MonoBehaviour owner) { coroutines.RemoveAll(r => r.owner == owner); }

		private static void Resume(Type phase)
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (!coroutines.Contains(coroutine)) continue;
				object wait = coroutine.waitingFor;
				if (phase == null ? wait is WaitForFixedUpdate || wait is WaitForEndOfFrame : !phase.IsInstanceOfType(wait)) continue;
				if (wait is Coroutine && !((Coroutine)wait).done || phase == null && coroutine.steppedFrame == Time.frameCount) continue;
				Step(coroutine);
			}
		}

		private static void Step(Coroutine coroutine)
		{
			if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
			{
				coroutines.Remove(coroutine);
				return;
			}
			coroutine.steppedFrame = Time.frameCount;
			try
			{
				while (coroutine.stack.Count > 0)
				{
					IEnumerator top = coroutine.stack.Peek();
					if (!top.MoveNext())
					{
						coroutine.stack.Pop();
						continue;
					}
					if (top.Current is IEnumerator)
					{
						coroutine.stack.Push((IEnumerator)top.Current);
						continue;
					}
					coroutine.waitingFor = top.Current;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			coroutine.done = true;
			coroutines.Remove(coroutine);
		}

		internal static void QueueDestroy(Object obj)
		{
			if (obj != null && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		private static void DestroyQueued()
		{
			foreach (Object obj in destroyQueue.ToArray())
			{
				if (obj.destroyed) continue;
				var go = obj as GameObject;
				if (go != null)
				{
					if (go.activeInHierarchy) go.SetActive(false);
					go.transform.Walk(true, o => DestroyNow(o));
					if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				}
				else
				{
					var b = obj as Behaviour;
					if (b != null && b.awoken && b.isActiveAndEnabled) Call(b, "OnDisable");
					if (b != null && b.awoken) Call(b, "OnDestroy");
					obj.destroyed = true;
				}
			}
			destroyQueue.Clear();
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		private static void DestroyNow(GameObject go)
		{
			foreach (Behaviour b in go.components.OfType<Behaviour>().Where(b => b.awoken)) Call(b, "OnDestroy");
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			coroutines.RemoveAll(r => r.owner.gameObject == go);
		}

		/// <summary>
		/// Copies an object's whole hierarchy as Unity does: new components whose serialized fields
		/// take the original's values, references inside the copy pointing at the copies.
		/// </summary>
		internal static Object Instantiate(Object original)
		{
			var root = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(root, map);
			foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToArray())
			{
				CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			}
			copy.name = root.name + "(Clone)";
			copy.activeSelfFlag = false;
			copy.SetActive(root.activeSelf);
			return map[original];
		}

		private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			copy.activeSelfFlag = source.activeSelf;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Skip(1))
			{
				var component = (Component)Activator.CreateInstance(c.GetType(), true);
				component.gameObject = copy;
				copy.components.Add(component);
				Register(component);
				map[c] = component;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.Attach(copy.transform);
			}
			return copy;
		}

		private static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if ((field.IsPublic || field.IsDefined(typeof(SerializeField), true)) && !field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsInitOnly) yield return field;
				}
			}
		}

		private static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo field in SerializedFields(type)) field.SetValue(target, CopyValue(field.GetValue(source), map));
		}

		/// <summary>As Unity's serializer leaves a new component: no serialized string, array, list, event or serializable class is null.</summary>
		internal static void Deserialize(object target, int depth = 0)
		{
			foreach (FieldInfo field in SerializedFields(target.GetType()))
			{
				Type type = field.FieldType;
				object value = field.GetValue(target);
				if (value == null)
				{
					value = type == typeof(string) ? string.Empty
						: type.IsArray ? Array.CreateInstance(type.GetElementType(), 0)
						: type.IsClass && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) || type.IsDefined(typeof(SerializableAttribute), false)) ? Activator.CreateInstance(type, true)
						: null;
					field.SetValue(target, value);
				}
				if (value != null && depth < 7 && !(value is string) && !(value is IList) && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false)) Deserialize(value, depth + 1);
			}
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			var obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : value;
			}
			var array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			Type type = value.GetType();
			if (value is IList && type.IsGenericType)
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(CopyValue(item, map));
				return list;
			}
			// A UnityEvent in the copy comes back as a new empty event, so its persistent
			// listeners are lost, whereas Unity's Instantiate copies them.
			if (value is Events.UnityEventBase) return Activator.CreateInstance(type, true);
			// A field holding a non-serializable class or a delegate is set to null in the copy,
			// wiping any value its initializer gave; Unity leaves such fields as the new object's
			// constructor set them.
			if (!type.IsDefined(typeof(SerializableAttribute), false) || value is Delegate) return null;
			object result = Activator.CreateInstance(type, true);
			CopyFields(value, result, type, map);
			return result;
		}
	}

	public class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal int steppedFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}
	}

	/// <summary>Waits while keepWaiting is true; a coroutine steps into it as into a nested IEnumerator.</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class WaitForSeconds : CustomYieldInstruction
	{
		private readonly float end;
		/// <summary>
		/// The end time is fixed when the object is built, so an instance kept and yielded again,
		/// or yielded late, waits less or not at all; Unity's WaitForSeconds counts from the yield.
		/// </summary>
		public WaitForSeconds(float seconds) { end = Time.time + seconds; }
		public override bool keepWaiting { get { return Time.time < end; } }
	}

	public sealed class WaitForEndOfFrame { }
	public sealed class WaitForFixedUpdate { }
}
