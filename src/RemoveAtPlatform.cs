/*
 * Deactivates this object as soon as Util.GetPlatform equals removeAt, which defaults to "ios".
 */
using UnityEngine;

public class RemoveAtPlatform : MonoBehaviour {
	public bool dontShow;

	public string removeAt = "ios";


	void Start () 
	{

	}
	
	void Update () 
	{
		if( Util.GetPlatform().Equals(removeAt) )
		{
			this.gameObject.SetActive(false);
			dontShow = true;
		}

	}
}
