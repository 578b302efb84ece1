/*
 * Rotates a label through a fixed list of tips. Update adds up frame time and shows the next tip
 * every changeTime seconds, so the first tip appears only after the first interval has passed.
 */
using UnityEngine;

public class TipsShowControl : MonoBehaviour {

	public UILabel showLabel;

	public int nowShow = -1;

	public float changeTime = 5;

	public float timeFlag;

	private string[] tips = {"家长消息：您可以在常用字课堂/字典中，做自助辅导练习。","家长消息：您可以在常用字课堂/字典中学习更多的汉字内容。"};

	public void ShowTips()
	{
		// The index wraps around. With two tips, -1 becomes 0, 0 becomes 1, and 1 becomes 0.
		if (nowShow < 0 || nowShow == (tips.Length-1)) {
			nowShow = 0;
			
		} else {
			nowShow++;
		}
		showLabel.text = tips [nowShow];
	}

	// Use this for initialization
	void Start () {
		timeFlag = 0;
	}
	
	// Update is called once per frame
	void Update () {
		timeFlag += Time.deltaTime;
		if (timeFlag >= changeTime) 
		{
			ShowTips();
			timeFlag = 0;
		}
	}
}
