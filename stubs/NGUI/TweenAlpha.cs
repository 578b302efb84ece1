// Replaces the NGUI widget library: the alpha tween (TweenAlpha).
using UnityEngine;

public class TweenAlpha : MonoBehaviour
{
	public float from, to, duration;
	public float value;
	public string callWhenFinished;
	public GameObject eventReceiver;
	float elapsed;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha t = go.GetComponent<TweenAlpha>();
		if (!t) t = go.AddComponent<TweenAlpha>();
		UIPanel p = go.GetComponent<UIPanel>();
		UIWidget w = go.GetComponent<UIWidget>();
		t.from = t.value = p ? p.alpha : w ? w.alpha : 1f;
		t.to = alpha;
		t.duration = duration;
		t.elapsed = 0f;
		t.enabled = true;
		return t;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float f = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		value = from + (to - from) * f;
		UIPanel p = GetComponent<UIPanel>();
		UIWidget w = GetComponent<UIWidget>();
		if (p) p.alpha = value;
		else if (w) w.alpha = value;
		if (f < 1f) return;
		enabled = false;
		if (eventReceiver && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}
}
