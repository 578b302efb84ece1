/*
 * Shows help text on an NGUI label, choosing the text by platform. Every frame it reapplies the
 * inspector's spacing and font size, then picks iosText for type "1", pcText for "3", otherwise
 * contentText.
 */
using UnityEngine;

public class HelpInfo : MonoBehaviour {
	
	public UILabel label;
    public int fontSize = 35;
    public int spacingX;
    public int spacingY;
	
	public string contentText;
    public string iosText;
    public string pcText;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		if( label != null ){
            label.spacingX = spacingX;
            label.spacingY = spacingY;
            label.fontSize = fontSize;
            
            // An empty platform text falls back to contentText, so leaving iosText or pcText blank
            // shares the default text.
            if( Util.getSystemType().Equals("1") && iosText != string.Empty )
            {
                label.text = iosText;
            }
            else if( Util.getSystemType().Equals("3") && pcText != string.Empty )
            {
                label.text = pcText;
            }
            else
            {
                label.text = contentText;
            }

		}
	}
}
