/*
 * Posts a mission event for the logged-in student to the API without a loading indicator. A reply
 * with code "1" stores its info list in the global pool under the achievement key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//成就管理
public class MissionManager : GlobalBase {
	public enum Type {
		character
	}
	public DataRequestBase dataRequestAPIImp;

	public void UpdateMission(Type type, string param){
		Student student = getStudentInfoManager().Student;
		// When no one is logged in, nothing is sent and no callback runs.
		if(student == null){
			return;
		}
		Hashtable p = new Hashtable();
		p.Add("method", "updateMission");
		p.Add("callBack", "UpdateMissionCallBack");
		p.Add("sid", student.Sid);
		p.Add("type", type.ToString());
		p.Add("param", param);
		dataRequestAPIImp.PostToServer<List<string>>(gameObject, p, DataRequestBase.ServerType.API, false);
	}

	void UpdateMissionCallBack(Hashtable ret){
		ServerMessage message = ret["message"] as ServerMessage;
		if(message.Code.Equals("1")){
			GlobalParameterDict.setValue(GlobalStaticParameter.GLOBAL_PARAMER_STUDENT_ACHIEVEMENT, ret["info"]);
		}
	}
}
