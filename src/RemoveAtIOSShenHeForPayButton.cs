/*
 * Each frame, sets which of two objects is active from the global appleIsProduct value. A value of
 * YES, or no value, shows object_NOTSHEHE; a value of NO shows object_SHEHE.
 */
using UnityEngine;

public class RemoveAtIOSShenHeForPayButton : GlobalBase {
	
	public GameObject object_SHEHE;
	
	public GameObject object_NOTSHEHE;
	
	
	
	void Start () 
	{
	}
	
	void Update () 
	{
		string rmSH = (string)GlobalParameterDict.getValue("appleIsProduct");
		
		if(rmSH != null)
		{
			if(rmSH.Equals("YES"))
			{
				object_SHEHE.SetActive(false);
				object_NOTSHEHE.SetActive(true);
			}
			
			// Any other non-null value leaves both objects as they were.
			if(rmSH.Equals("NO"))
			{
				object_SHEHE.SetActive(true);
				object_NOTSHEHE.SetActive(false);
			}
				
		}
		else
		{
				object_SHEHE.SetActive(false);
				object_NOTSHEHE.SetActive(true);
		}
		
	}
}
