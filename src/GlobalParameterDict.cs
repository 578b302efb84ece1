/*
 * Two static maps shared program-wide: plain values, and game objects that are also marked to
 * survive scene loads. A missing key gives null rather than throwing.
 */
using UnityEngine;
using System.Collections.Generic;

//全局池：全局变量与全局游戏对象
public static class GlobalParameterDict {
	static Dictionary<string,object> values = new Dictionary<string,object>();
	static Dictionary<string,GameObject> objects = new Dictionary<string,GameObject>();

	public static object getValue(string key){
		object value;
		values.TryGetValue(key, out value);
		return value;
	}

	public static void setValue(string key, object value){
		values[key] = value;
	}

	public static void setGameObjectValue(string key, GameObject go){
		objects[key] = go;
		Object.DontDestroyOnLoad(go);
	}

	public static GameObject getGameObjectValueNoCheck(string key){
		GameObject go;
		objects.TryGetValue(key, out go);
		// A destroyed object stays in the map; Unity's bool test turns it into a real null, so
		// callers treat it as missing.
		return go ? go : null;
	}

	//对象不存在时由GlobalInit对象重新创建
	public static GameObject getGameObjectValue(string key){
		GameObject go = getGameObjectValueNoCheck(key);
		if(go == null){
			GameObject init = GameObject.FindGameObjectWithTag(GlobalStaticParameter.GLOBAL_TAG_GLOBALINIT);
			if(init != null){
				go = init.GetComponent<InitGlobalGameObject>().InitByKey(key);
			}
		}
		return go;
	}
}
