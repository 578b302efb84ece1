/*
 * Tweens the object's alpha from 0 to 1 over duration seconds.
 */
using UnityEngine;

public class AnimBase : MonoBehaviour {
	public float duration = 0.3f;

	//淡入
	public virtual void PlayAnim(){
		TweenAlpha.Begin(gameObject, duration, 1f).from = 0f;
	}
}
