/*
 * Stateless helpers used across the managers. Only PointLoading touches shared state: it retargets
 * the one pooled loading object, so the last caller to point it wins.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

public static class Util {

	//1:IOS 2:Android 3:Windows
	public static string getSystemType(){
		string channels = GlobalStaticParameter.GLOBAL_CHANNELS;
		// The match is on the prefix only and is case-sensitive, so a channel starting with "ios"
		// falls through to "3".
		return channels.StartsWith("IOS") ? "1" : channels.StartsWith("Android") ? "2" : "3";
	}

	public static string GetPlatform(){
		string type = getSystemType();
		return type == "1" ? "ios" : type == "2" ? "android" : "windows";
	}

	//把全局加载界面指向target，没有加载界面时为null
	public static LoadingObjContral PointLoading(GameObject target, LoadingObjContral.LoadingType type){
		GameObject loadingObj = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_LOADING);
		if(loadingObj == null){
			return null;
		}
		LoadingObjContral loading = loadingObj.GetComponent<LoadingObjContral>();
		loading.target = target;
		loading.loadType = type;
		return loading;
	}

	public static void initGameObjectTransform(GameObject go, GameObject parent){
		go.transform.parent = parent.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
	}

	public static int MaxDepth(GameObject go){
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
		// No widgets gives 0; otherwise the result is the true maximum even if negative, so depths
		// -3 and -1 give -1.
		int max = widgets.Length > 0 ? int.MinValue : 0;
		foreach(UIWidget widget in widgets){
			if(widget.depth > max) max = widget.depth;
		}
		return max;
	}

	public static void AddDepth(GameObject go, int depth){
		foreach(UIWidget widget in go.GetComponentsInChildren<UIWidget>(true)){
			// Every widget, inactive ones included, moves by the same amount, which keeps their
			// order.
			widget.depth += depth;
		}
	}

	//DES加密（CBC，PKCS7），Base64输出
	public static string encryptDES(string key, string iv, string text){
		using(DES des = DES.Create()){
			// Only the first 8 characters are used, and they must encode to exactly 8 bytes, the
			// DES key and IV size; shorter strings throw.
			des.Key = Encoding.UTF8.GetBytes(key.Substring(0, 8));
			des.IV = Encoding.UTF8.GetBytes(iv.Substring(0, 8));
			byte[] data = Encoding.UTF8.GetBytes(text);
			return System.Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
		}
	}

	public static string UrlEncode(string text){
		return System.Net.WebUtility.UrlEncode(text);
	}

	public static long GetTimeStamp(){
		return System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}
}
