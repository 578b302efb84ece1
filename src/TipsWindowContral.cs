using UnityEngine;

public class TipsWindowContral : MonoBehaviour {

	public UISprite background;

	public UILabel title;

	public UILabel content;

	private Tips tip;

	public Tips Tip
	{
		get{
			return tip;
		}
		// Setting Tip refreshes the title, the content and the background size at once; a null
		// value throws.
		set{
			this.tip = value;
			title.text = tip.Title;
			content.text = tip.Content;
			background.SetDimensions(tip.Width, tip.Height);
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
