/*
 * Each frame, shows or hides disableObject, which defaults to this object, based on the global
 * appleIsProduct value and the student's VIP status. If the value is missing or differs from
 * appleIsProduct, the object is hidden. If it matches, VIP users have the object hidden and
 * non-VIP users have it shown again.
 */
using UnityEngine;

public class RemoveAtIOSShenHe : GlobalBase {

	public bool dontShow;
	
	public GameObject disableObject;
	
	public string appleIsProduct = "YES";
	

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
		
		string rmSH = (string)GlobalParameterDict.getValue("appleIsProduct");
		if(rmSH != null)
		{
			if(rmSH.Equals(appleIsProduct))
			{
				// Hides the object on the first VIP frame, or whenever it is active again for a
				// VIP. dontShow records the hidden state, so the show branch runs only after a
				// change from VIP to non-VIP.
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
			else
			{
				disableObject.SetActive(false);
				dontShow = true;
			}
		}
		else
		{
			disableObject.SetActive(false);
			dontShow = true;
		}
	}
}
