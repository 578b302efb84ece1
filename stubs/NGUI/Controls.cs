// Replaces the NGUI widget library: the input controls (UIInput, UISlider, UIToggle) and NGUITools.
using UnityEngine;

public class UIInput : MonoBehaviour { public string value = ""; }

public class UISlider : MonoBehaviour { public float value; }

public class UIToggle : MonoBehaviour { public bool value; }

public static class NGUITools
{
	public static bool GetActive(GameObject go) { return go && go.activeInHierarchy; }
}
