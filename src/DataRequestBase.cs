/*
 * Sends one form POST per call from a coroutine on this component. It reports back by SendMessage
 * to the target's method named in the callBack entry, passing message and info keys. Network
 * errors and unparsable replies become code "0" with a text, so the callback receives a message
 * either way.
 */
using UnityEngine;
using System.Collections;
using LitJson;

//向登录服务器或API服务器提交数据，结果以 {"message","info"} 发给回调
public class DataRequestBase : MonoBehaviour {
	public enum ServerType {
		Login,
		API
	}
	public bool isShowLoading = true;
	public bool isRequesting;
	public bool isHiddeWhenRet = true;
	private WWW www;

	public void PostToServer<T>(GameObject target, Hashtable p, ServerType type, bool showLoading){
		PostToServer<T>(target, p, type, showLoading, null);
	}

	//url为null时按type拼接
	public void PostToServer<T>(GameObject target, Hashtable p, ServerType type, bool showLoading, string url){
		StartCoroutine(Post<T>(target, p, type, showLoading, url));
	}

	IEnumerator Post<T>(GameObject target, Hashtable p, ServerType type, bool showLoading, string url){
		isRequesting = true;
		if(showLoading){
			Util.PointLoading(gameObject, LoadingObjContral.LoadingType.Request);
		}
		string method = (string)p["method"];
		if(url == null){
			url = type == ServerType.Login
				? "http://" + GlobalStaticParameter.GLOBAL_LOGINSERVERIP + GlobalStaticParameter.GLOBAL_LOGINSERVER_REDIRECT + method
				: (string)GlobalParameterDict.getValue(GlobalStaticParameter.GLOBAL_APIURL) + GlobalStaticParameter.GLOBAL_APISERVER_REDIRECT + method;
		}
		WWWForm form = new WWWForm();
		foreach(DictionaryEntry entry in p){
			string key = (string)entry.Key;
			// These two entries steer the request and the reply, so they are not sent as fields.
			if(key == "method" || key == "callBack"){
				continue;
			}
			byte[] bytes = entry.Value as byte[];
			if(bytes != null){
				// A byte[] value becomes a file part, named by fileName and typed by fileType when
				// those are present; those two entries also go out as ordinary fields.
				form.AddBinaryData(key, bytes, p["fileName"] as string ?? key, p["fileType"] as string ?? "application/octet-stream");
			}else{
				form.AddField(key, entry.Value.ToString());
			}
		}
		www = new WWW(url, form);
		yield return www;
		isRequesting = false;
		ServerMessage message = new ServerMessage();
		object info = null;
		if(www.error != null){
			message.Code = "0";
			message.Message = "信息：网络异常，请稍后再试。";
		}else{
			try{
				JsonData data = JsonMapper.ToObject(www.text);
				message.Code = data["code"].ToString();
				message.Message = data["message"].ToString();
				if(data.ContainsKey("info") && data["info"] != null){
					JsonData infoData = data["info"];
					// For T = string, a JSON string is unwrapped and any other value is passed on
					// as JSON text.
					if(typeof(T) == typeof(string)){
						info = infoData.IsString ? (string)infoData : infoData.ToJson();
					}else{
						info = JsonMapper.ToObject<T>(infoData.ToJson());
					}
				}
			}catch(System.Exception){
				message.Code = "0";
				message.Message = "信息：数据异常，请稍后再试。";
				info = null;
			}
		}
		if(target != null){
			Hashtable ret = new Hashtable();
			ret.Add("message", message);
			ret.Add("info", info);
			target.SendMessage((string)p["callBack"], ret, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void Stop(){
		StopAllCoroutines();
		if(www != null){
			www.Dispose();
		}
		isRequesting = false;
	}
}
