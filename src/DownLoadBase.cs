/*
 * Each call records its request in www, and the polling loop runs only while www still holds that
 * request. So Stop, or a newer download that replaces the field, ends the older coroutine without
 * saving or calling back. A failed request is logged instead of saved.
 */
using UnityEngine;
using System.Collections;
using System.IO;

//下载文件到persistentDataPath，完成后把保存路径发给回调
public class DownLoadBase : MonoBehaviour {
	public bool isDownloading;
	public bool isLoading;
	public bool isShowLoading = true;
	private WWW www;

	//由调用者的StartCoroutine运行，Stop通过www字段结束它
	public IEnumerator downloadApk(string url, GameObject target, string callback){
		isDownloading = true;
		LoadingObjContral loading = isShowLoading ? Util.PointLoading(gameObject, LoadingObjContral.LoadingType.Download) : null;
		WWW request = new WWW(url);
		www = request;
		while(www == request && !request.isDone){
			if(loading != null){
				loading.processNum = request.progress;
			}
			yield return null;
		}
		if(www != request){
			yield break;
		}
		isDownloading = false;
		if(request.error != null){
			Debug.LogError(request.error);
			yield break;
		}
		// A URL ending in /apps/game.apk?v=2 saves as game.apk in persistentDataPath; the query is
		// dropped, and an existing file of that name is overwritten.
		string path = Path.Combine(Application.persistentDataPath, Path.GetFileName(new System.Uri(url).AbsolutePath));
		File.WriteAllBytes(path, request.bytes);
		target.SendMessage(callback, path);
	}

	public void Stop(){
		if(www != null){
			www.Dispose();
		}
		www = null;
		isDownloading = false;
	}
}
