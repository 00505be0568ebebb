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

		public AndroidJavaObject(string className, params object[] args) : this(className, "new " + className + "(" + Arguments(args) + ")") { }

		/// <summary>A Java object or class that is already there; printed is what its creation prints, if anything.</summary>
		protected AndroidJavaObject(string javaName, string printed)
		{
			this.javaName = javaName;
			if (printed != null) Engine.Print("Android: " + printed);
		}

		public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName, javaName + "." + methodName + "(" + Arguments(args) + ")"); }

		public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName, javaName + "." + fieldName); }

		private static T Answer<T>(string name, string call)
		{
			Engine.Print("Android: " + call);
			object answer;
			if (device.TryGetValue(name, out answer)) return (T)answer;
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(call, (string)null) : default(T);
		}

		private static string Arguments(object[] args) { return string.Join(", ", args.Select(a => a + "")); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, "class " + className) { }
	}
}
