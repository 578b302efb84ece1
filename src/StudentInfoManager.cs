/*
 * Holds the logged-in student's data in plain fields and decides from the service list whether an
 * unexpired VIP service exists. It also fetches per-day stars from the API.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StudentInfoManager : GlobalBase {
	public Student Student;
	public string StudyTask;
	public string CharacterAmount;
	public string TableTimestampList;
	public string StudentConfig;
	public string JuniorTaskList;
	public string BookAmountList;
	public string PinyinStudyTask;
	public string UserList;
	public List<Dictionary<string,string>> StudentServiceList;
	public List<string> allLearnedList;
	public string AbilityStatisticsTimeStamp;
	public string CharacterStatisticsTimeStamp;
	public bool IsLogin;
	//每天的星星数 dayId -> stars
	public Dictionary<string,string> DayStars;
	public DataRequestBase dataRequestAPIImp;

	public void Logout(){
		// Only these three are reset; DayStars and the text fields keep their values.
		Student = null;
		StudentServiceList = null;
		IsLogin = false;
	}

	//是否有未过期的VIP服务
	public bool IsVIPWithOutLog{
		get{
			if(StudentServiceList == null){
				return false;
			}
			long now = Util.GetTimeStamp();
			foreach(Dictionary<string,string> service in StudentServiceList){
				// EndTime is in Unix seconds and is compared against now. An entry ending at 1000
				// counts while now is 999 but not at 1000, and only entries with the VIP product
				// code are checked.
				if(service["ProductCode"] == GlobalStaticParameter.GLOBAL_PRODUCT_VIPCODE && long.Parse(service["EndTime"]) > now){
					return true;
				}
			}
			return false;
		}
	}

	public bool IsVIP{
		get{
			bool vip = IsVIPWithOutLog;
			print("IsVIP: " + vip);
			return vip;
		}
	}

	public void GetDayStars(){
		Hashtable p = new Hashtable();
		p.Add("method", "getDayStars");
		p.Add("callBack", "GetDayStarsCallBack");
		// Needs a logged-in Student; DayStars is replaced only when the reply's code is "1".
		p.Add("sid", Student.Sid);
		dataRequestAPIImp.PostToServer<Dictionary<string,string>>(gameObject, p, DataRequestBase.ServerType.API, false);
	}

	void GetDayStarsCallBack(Hashtable ret){
		ServerMessage message = ret["message"] as ServerMessage;
		if(message.Code.Equals("1")){
			DayStars = ret["info"] as Dictionary<string,string>;
		}
	}
}
