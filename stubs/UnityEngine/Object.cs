// Stand-in for the Unity engine: Object base (null-equality of destroyed objects, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
public class Object {
	internal bool destroyed;
	string n;
	public virtual string name { get => n; set => n = value; }

	public static bool operator ==(Object a, Object b) {
		bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
		return an || bn ? an && bn : ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) => !(a == b);
	public static implicit operator bool(Object o) => !(o is null || o.destroyed);

	public static Object Instantiate(Object o) {
		if (!o) throw new ArgumentException("The Object you want to instantiate is null.");
		var src = o as GameObject ?? ((Component)o).gameObject;
		var map = new Dictionary<Object, Object>();
		var copy = Copy(src, map);
		copy.name += "(Clone)";
		foreach (var p in map) if (p.Key is Component c) {
			var nc = (Component)p.Value;
			for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.CustomAttributes.Any(a => a.AttributeType.Name == "SerializeField")))
						f.SetValue(nc, Remap(f.GetValue(c), map));
			if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
		}
		foreach (var g in map.Keys.OfType<GameObject>()) { var ng = (GameObject)map[g]; ng.asset = false; EngineHost.objects.Add(ng); }
		if (copy.activeInHierarchy) copy.Notify(true);
		return map[o];
	}

	static GameObject Copy(GameObject g, Dictionary<Object, Object> map) {
		var n = new GameObject(g.name, true) { tag = g.tag, activeSelf = g.activeSelf };
		map[g] = n;
		map[g.transform] = n.transform;
		n.transform.localPosition = g.transform.localPosition;
		n.transform.localScale = g.transform.localScale;
		foreach (var c in g.comps) if (!(c is Transform)) {
			var nc = (Component)Activator.CreateInstance(c.GetType(), true);
			nc.go = n;
			n.comps.Add(nc);
			map[c] = nc;
		}
		foreach (var k in g.transform.kids) Copy(k.gameObject, map).transform.parent = n.transform;
		return n;
	}

	static object Remap(object v, Dictionary<Object, Object> map) {
		if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
		if (v is Array a) {
			a = (Array)a.Clone();
			if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
			return a;
		}
		if (v is IList l && v.GetType().IsGenericType) {
			var nl = (IList)Activator.CreateInstance(v.GetType());
			foreach (var x in l) nl.Add(Remap(x, map));
			return nl;
		}
		return v;
	}

	public static void Destroy(Object o) { if (o) EngineHost.doomed.Add(o); }

	public static void DestroyImmediate(Object o) {
		if (!o) return;
		if (o is GameObject g) {
			if (!g.asset && g.activeInHierarchy) g.Notify(false);
			g.transform.p?.kids.Remove(g.transform);
			g.Wipe();
		} else if (o is Component c) {
			if (c is MonoBehaviour m && !c.go.asset && c.go.activeInHierarchy) m.Live(false);
			c.Wipe();
			c.go.comps.Remove(c);
		} else o.destroyed = true;
	}

	public static void DontDestroyOnLoad(Object o) => (o as GameObject ?? ((Component)o).gameObject).keep = true;

	public static T[] FindObjectsOfType<T>() where T : Object =>
		EngineHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.Prepend<Object>(g)).OfType<T>().ToArray();
}

public class UnityException : Exception { public UnityException(string message) : base(message) { } }
public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponentAttribute : Attribute {
	internal Type t;
	public RequireComponentAttribute(Type requiredComponent) { t = requiredComponent; }
}
}
