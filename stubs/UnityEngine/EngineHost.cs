// Stand-in for the Unity engine: the host's frame loop (not Unity API): frames, keys, reset, recorded side effects.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace UnityEngine {
public static class EngineHost {
	public static List<string> OpenedUrls = new List<string>(), AndroidCalls = new List<string>(), Errors = new List<string>();
	public static bool QuitRequested;
	internal static List<GameObject> objects = new List<GameObject>();
	internal static List<Coroutine> routines = new List<Coroutine>();
	internal static List<Object> doomed = new List<Object>();
	internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
	internal static double t;
	internal static int frame;
	internal static Queue<(string, AsyncOperation)> levels = new Queue<(string, AsyncOperation)>();

	internal static void Fail(Exception e) {
		Console.Error.WriteLine(e);
		Errors.Add(e.ToString());
	}

	public static void Frame(float deltaTime = 0.05f) {
		frame++;
		t += deltaTime;
		Time.deltaTime = deltaTime;
		(down, pressed) = (pressed, down);
		var mbs = objects.ToArray().SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToArray();
		bool Live(MonoBehaviour m) => !m.destroyed && m.enabled && m.go.activeInHierarchy;
		foreach (var m in mbs) if (!m.started && Live(m)) { m.started = true; m.Call("Start"); }
		foreach (var m in mbs) if (m.started && Live(m)) m.Call("Update");
		foreach (var c in routines.ToArray()) if (!c.done && c.Ready) c.Step();
		down.Clear();
		while (doomed.Count > 0) {
			var d = doomed.ToArray();
			doomed.Clear();
			foreach (var o in d) Object.DestroyImmediate(o);
		}
		if (levels.Count > 0) {
			var (level, op) = levels.Dequeue();
			foreach (var g in objects.ToArray()) {
				var r = g.transform;
				while (r.p != null) r = r.p;
				if (g.keep && !r.go.keep) g.transform.parent = null;
			}
			foreach (var g in objects.ToArray()) if (g.transform.p == null && !g.keep) Object.DestroyImmediate(g);
			Application.loadedLevelName = level;
			op.isDone = true;
			op.progress = 1f;
		}
	}

	public static bool RunUntil(Func<bool> condition, float timeoutSeconds = 10f) {
		var sw = Stopwatch.StartNew();
		while (!condition() && sw.Elapsed.TotalSeconds < timeoutSeconds) {
			Frame();
			Thread.Sleep(1);
		}
		return condition();
	}

	public static void RunFor(float gameSeconds) {
		var end = t + gameSeconds - 1e-6;
		while (t < end) Frame();
	}

	public static void PressKey(KeyCode key) => pressed.Add(key);

	public static void Reset() {
		foreach (var g in objects) {
			g.destroyed = true;
			foreach (var c in g.comps) c.destroyed = true;
		}
		objects.Clear();
		foreach (var c in routines) c.done = true;
		routines.Clear();
		doomed.Clear();
		pressed.Clear();
		down.Clear();
		t = 0;
		Time.deltaTime = 0.05f;
		levels.Clear();
		Application.loadedLevelName = "";
		Microphone.until = -1;
		OpenedUrls.Clear();
		AndroidCalls.Clear();
		Errors.Clear();
		QuitRequested = false;
		Resources.cache.Clear();
		PlayerPrefs.d = null;
	}
}
}
