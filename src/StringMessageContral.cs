/*
 * Shows a text message on a sliced background and removes itself after a delay. Setting
 * ShowContent fills the label and draws it above the background. StartHide waits until showTime is
 * nonzero, then showTime more seconds. It then fades this object and the label over 0.2 seconds
 * and destroys the object when the fade ends.
 */
using UnityEngine;
using System.Collections;

public class StringMessageContral : MonoBehaviour {

	//背景
	public UISprite background;
	//内容
	public UILabel content;
	//显示时间
	public float showTime;
	//显示的字符
	private string showContent;

	public string ShowContent{
		get{
			return showContent;
		}
		set{
			showContent = value;
			content.text = showContent;		
			background.type = UIBasicSprite.Type.Sliced;
			content.depth = 1000;
			background.depth = 999;
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	void OnEnable(){
	}
	/// <summary>
	/// 开始一个自动隐藏的功能
	/// </summary>
	public void StartHide(){
		StartCoroutine("Hide");
	}
	//隐藏
	IEnumerator Hide(){
		// A zero showTime keeps this coroutine waiting frame by frame, so showTime may be set
		// after StartHide.
		while(showTime == 0){
			yield return 0;
		}
		yield return new WaitForSeconds(showTime);
		TweenAlpha ta = TweenAlpha.Begin(gameObject,0.2f,0f);
		TweenAlpha.Begin(content.gameObject,0.2f,0f);
		// When the fade finishes, the tween calls DestroySelf by name on this object.
		ta.callWhenFinished = "DestroySelf";
		ta.eventReceiver = gameObject;
	}
	private void DestroySelf(){
		Destroy(gameObject);
	}
	// Update is called once per frame
	void Update () {

	}
}
