/*
 * Each frame, hides disableObject (or this object if none is set) while the student is VIP. Once
 * the student is no longer VIP, it shows the object again and plays its AnimBase animation if one
 * is present.
 */
using UnityEngine;

public class RemoveIfVIP : GlobalBase 
{

	public bool dontShow;

	public GameObject disableObject;


	void Start () 
	{
		dontShow = false;
	}
	
	void Update () 
	{
		if( disableObject == null )
		{
			disableObject = this.gameObject;
		}

		if(!dontShow && getStudentInfoManager().IsVIPWithOutLog
		   ||  getStudentInfoManager().IsVIPWithOutLog && NGUITools.GetActive(disableObject) )
		{

			disableObject.SetActive(false);
			dontShow = true;
		}
		else if( dontShow && !getStudentInfoManager().IsVIPWithOutLog )
		{
			disableObject.SetActive(true);
			if( disableObject.GetComponent<AnimBase>() != null )
			{
				disableObject.GetComponent<AnimBase>().PlayAnim();
			}
			dontShow = false;
		}

	}
}
