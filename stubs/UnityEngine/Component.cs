// Stand-in for the Unity engine: Component and Behaviour.
using System;

namespace UnityEngine {
public class Component : Object {
	internal GameObject go;
	public GameObject gameObject => go;
	public Transform transform => go.transform;
	public override string name { get => go.name; set => go.name = value; }
	public AudioSource audio => GetComponent<AudioSource>();

	public T GetComponent<T>() => go.GetComponent<T>();
	public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
	public void SendMessage(string methodName) => go.SendMessage(methodName);
	public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
	public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
	public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);

	internal void Wipe() {
		if (this is MonoBehaviour m) {
			m.StopAllCoroutines();
			if (m.awoken) m.Call("OnDestroy");
		}
		destroyed = true;
	}
}

public class Behaviour : Component {
	bool en = true;
	public bool enabled {
		get => en;
		set {
			if (en == value) return;
			en = value;
			if (this is MonoBehaviour m && m.awoken && !destroyed && !go.asset && go.activeInHierarchy) m.Call(value ? "OnEnable" : "OnDisable");
		}
	}
}
}
