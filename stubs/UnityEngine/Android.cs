// Stand-in for the Unity engine: AndroidJavaObject/AndroidJavaClass (prints and records each call).
using System;
using System.Linq;

namespace UnityEngine {
public class AndroidJavaObject {
	internal string n;
	public AndroidJavaObject(string className, params object[] args) { n = className; }
	public void Call(string methodName, params object[] args) {
		var s = n + "." + methodName + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a is AndroidJavaObject j ? j.n : a)) + ")";
		Console.WriteLine("[Android] " + s);
		EngineHost.AndroidCalls.Add(s);
	}
	public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(n + "." + fieldName) : default;
}
public class AndroidJavaClass : AndroidJavaObject {
	public AndroidJavaClass(string className) : base(className) { }
}
}
