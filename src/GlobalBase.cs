/*
 * Base for components that fetch the shared managers from the global pool. Each getter looks up
 * the pooled object by its key, which may build it through GlobalInit, and returns that object's
 * component, or null when no object results.
 */
using UnityEngine;

public class GlobalBase : MonoBehaviour {

	T GetGlobal<T>(string key) where T : Component {
		GameObject go = GlobalParameterDict.getGameObjectValue(key);
		// A pooled object that lacks the component also gives null.
		return go != null ? go.GetComponent<T>() : null;
	}

	public StudentInfoManager getStudentInfoManager(){
		return GetGlobal<StudentInfoManager>(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO);
	}

	public MessageCenter getMessageCenter(){
		return GetGlobal<MessageCenter>(GlobalStaticParameter.GLOBAL_GAMEOBJECT_MESSAGE);
	}

	public DBManager getDBManager(){
		return GetGlobal<DBManager>(GlobalStaticParameter.GLOBAL_GAMEOBJECT_DBMANAGER);
	}

	public MissionManager getMissionManager(){
		return GetGlobal<MissionManager>(GlobalStaticParameter.GLOBAL_GAMEOBJECT_MISSION);
	}

	public ScenesManager getScenesManager(){
		return GetGlobal<ScenesManager>(GlobalStaticParameter.GLOBAL_GAMEOBJECT_SCENES);
	}

	public MuteAudioSourceManager getMuteAudioSourceManager(){
		return GetGlobal<MuteAudioSourceManager>(GlobalStaticParameter.GLOBAL_GAMEOBJECT_AUDIOSOURCE);
	}
}
