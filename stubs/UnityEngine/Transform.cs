// Stand-in for the Unity engine: Transform (hierarchy, local position and scale).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
public class Transform : Component {
	internal Transform p;
	internal List<Transform> kids = new List<Transform>();
	public Vector3 localPosition { get; set; }
	public Vector3 localScale { get; set; } = Vector3.one;
	public Transform parent {
		get => p;
		// Unlike Unity, whose parent setter keeps the world position and scale by changing the
		// local values, this stub leaves localPosition and localScale as they were.
		set => go.Change(() => { p?.kids.Remove(this); p = value; value?.kids.Add(this); });
	}
	public Transform Find(string name) {
		var t = this;
		foreach (var s in name.Split('/')) if ((t = t.kids.FirstOrDefault(k => k.name == s)) == null) break;
		return t;
	}
}
}
