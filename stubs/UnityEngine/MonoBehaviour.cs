// Stand-in for the Unity engine: MonoBehaviour (lifecycle calls, coroutines) and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
public class MonoBehaviour : Behaviour {
	internal bool awoken, started;
	static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

	internal static MethodInfo Method(Type t, string name, object value, bool withValue) {
		if (!methods.TryGetValue((t, name), out var ms)) {
			var l = new List<MethodInfo>();
			for (var x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
				l.AddRange(x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && !m.IsGenericMethod));
			methods[(t, name)] = ms = l.ToArray();
		}
		return ms.FirstOrDefault(m => {
			var p = m.GetParameters();
			return p.Length == 0 || withValue && p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value));
		});
	}

	internal void Invoke(MethodInfo m, object value) {
		var r = m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		if (r is IEnumerator e) StartCoroutine(e);
	}

	internal void Call(string name) {
		var m = Method(GetType(), name, null, false);
		if (m != null) try { Invoke(m, null); } catch (Exception e) { EngineHost.Fail(e); }
	}

	internal void Live(bool on) {
		if (on) {
			if (!awoken) { awoken = true; Call("Awake"); }
			if (enabled && !destroyed) Call("OnEnable");
		} else {
			if (enabled) Call("OnDisable");
			StopAllCoroutines();
		}
	}

	public Coroutine StartCoroutine(IEnumerator routine) => Run(routine, null);
	public Coroutine StartCoroutine(string methodName) {
		var m = Method(GetType(), methodName, null, false);
		if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
		return Run((IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null), methodName);
	}
	Coroutine Run(IEnumerator e, string name) {
		if (destroyed || !go.activeInHierarchy) {
			Debug.LogError("Coroutine couldn't be started because the game object '" + go.name + "' is inactive!");
			return null;
		}
		var c = new Coroutine { owner = this, name = name };
		c.stack.Push(e);
		EngineHost.routines.Add(c);
		c.Step();
		return c;
	}
	public void StopCoroutine(string methodName) => Stop(c => c.name == methodName);
	public void StopAllCoroutines() => Stop(c => true);
	void Stop(Func<Coroutine, bool> which) {
		foreach (var c in EngineHost.routines.ToArray()) if (c.owner == (object)this && which(c)) c.End();
	}

	public static void print(object message) => Debug.Log(message);
}

public class YieldInstruction { }
public class WaitForSeconds : YieldInstruction {
	internal float s;
	public WaitForSeconds(float seconds) { s = seconds; }
}
public class AsyncOperation : YieldInstruction {
	public bool isDone { get; internal set; }
	public float progress { get; internal set; }
}
public sealed class Coroutine : YieldInstruction {
	internal MonoBehaviour owner;
	internal string name;
	internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
	internal object wait;
	internal double until;
	internal int frame;
	internal bool done;

	internal bool Ready => EngineHost.frame > frame && (wait is WaitForSeconds ? EngineHost.t >= until - 1e-6
		: wait is Coroutine c ? c.done : wait is WWW w ? w.isDone : !(wait is AsyncOperation a) || a.isDone);

	internal void Step() {
		while (!done && stack.Count > 0) {
			var e = stack.Peek();
			bool more;
			try { more = e.MoveNext(); } catch (Exception x) { EngineHost.Fail(x); break; }
			if (!more) { stack.Pop(); continue; }
			if (e.Current is IEnumerator n) { stack.Push(n); continue; }
			wait = e.Current;
			if (wait is WaitForSeconds s) until = EngineHost.t + s.s;
			frame = EngineHost.frame;
			return;
		}
		End();
		foreach (var w in EngineHost.routines.ToArray()) if (w.wait == this && !w.done) w.Step();
	}
	internal void End() { done = true; EngineHost.routines.Remove(this); }
}
}
