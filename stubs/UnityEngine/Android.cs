// Stand-in for Unity's bridge to Android's Java classes: each call and static read is printed
// (and so recorded in Engine.Output). The stand-in device has a vibrator.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		private static readonly Dictionary<string, object> device = new Dictionary<string, object> { { "hasVibrator", true } };
		private readonly string javaName;

		public AndroidJavaObject(string className, params object[] args)
		{
			javaName = className;
			Engine.Print("Android: new " + className + "(" + string.Join(", ", args) + ")");
		}

		private AndroidJavaObject(string javaName, bool quiet) { this.javaName = javaName; }

		public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

		public T Call<T>(string methodName, params object[] args)
		{
			Engine.Print("Android: " + javaName + "." + methodName + "(" + string.Join(", ", args.Select(a => a + "")) + ")");
			return Answer<T>(methodName);
		}

		public T GetStatic<T>(string fieldName)
		{
			Engine.Print("Android: " + javaName + "." + fieldName);
			return Answer<T>(fieldName);
		}

		private T Answer<T>(string name)
		{
			object answer;
			if (device.TryGetValue(name, out answer)) return (T)answer;
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(javaName + "." + name, true) : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
