// Stand-in for the Unity engine: GameObject (components, activation, SendMessage, scene lookup).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
public sealed class GameObject : Object {
	internal List<Component> comps = new List<Component>();
	internal bool asset, keep;
	public string tag = "Untagged";
	public Transform transform { get; }
	public bool activeSelf { get; internal set; } = true;
	public bool activeInHierarchy => activeSelf && (transform.p == null || transform.p.go.activeInHierarchy);
	public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();

	public GameObject(string name) : this(name, false) { }
	internal GameObject(string name, bool asset) {
		this.name = name;
		this.asset = asset;
		transform = new Transform { go = this };
		comps.Add(transform);
		if (!asset) EngineHost.objects.Add(this);
	}

	public void SetActive(bool value) => Change(() => activeSelf = value);

	internal void Change(Action a) {
		bool was = activeInHierarchy;
		a();
		if (!asset && !destroyed && was != activeInHierarchy) Notify(!was);
	}

	internal void Notify(bool on) {
		foreach (var c in comps.ToArray()) if (c is MonoBehaviour m && !m.destroyed) m.Live(on);
		foreach (var k in transform.kids.ToArray()) if (k.go.activeSelf) k.go.Notify(on);
	}

	internal void Wipe() {
		foreach (var c in comps.ToArray()) c.Wipe();
		foreach (var k in transform.kids.ToArray()) k.go.Wipe();
		destroyed = true;
		EngineHost.objects.Remove(this);
	}

	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
	public Component AddComponent(Type t) {
		foreach (RequireComponentAttribute r in t.GetCustomAttributes(typeof(RequireComponentAttribute), true))
			if (GetComponent(r.t) == null) AddComponent(r.t);
		var c = (Component)Activator.CreateInstance(t, true);
		c.go = this;
		comps.Add(c);
		if (c is MonoBehaviour m && !asset && activeInHierarchy) m.Live(true);
		return c;
	}

	public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
	public Component GetComponent(Type t) => comps.FirstOrDefault(t.IsInstanceOfType);
	public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
		var l = new List<T>();
		Collect(l, includeInactive);
		return l.ToArray();
	}
	void Collect<T>(List<T> l, bool all) {
		if (!all && !activeInHierarchy) return;
		l.AddRange(comps.OfType<T>());
		foreach (var k in transform.kids) k.go.Collect(l, all);
	}

	public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
	public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
	public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
	public void SendMessage(string methodName, object value, SendMessageOptions options) {
		if (asset || destroyed || !activeInHierarchy) return;
		bool hit = false;
		foreach (var c in comps.ToArray()) if (c is MonoBehaviour m) {
			var mi = MonoBehaviour.Method(m.GetType(), methodName, value, true);
			if (mi != null) { hit = true; m.Invoke(mi, value); }
		}
		if (!hit && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
	}

	public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
	public static GameObject[] FindGameObjectsWithTag(string tag) => EngineHost.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	public static GameObject Find(string name) => EngineHost.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
}
}
