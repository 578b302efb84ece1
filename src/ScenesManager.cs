/*
 * Loads a scene asynchronously, feeding progress to the loading indicator and flagging downLoad as
 * loading. One frame after completion, it sends executeMethodAfterLoad with param to every active
 * object, then clears both.
 */
using UnityEngine;
using System.Collections;

//场景管理：异步加载场景，加载后执行executeMethodAfterLoad
public class ScenesManager : GlobalBase {
	public string nowScenesName;
	public string executeMethodAfterLoad;
	public object param;
	public DownLoadBase downLoad;

	//在本对象上运行，调用者被场景加载销毁时也能完成
	public IEnumerator loadSceneAsync(string name, bool showLoading){
		yield return StartCoroutine(Load(name, showLoading));
	}

	IEnumerator Load(string name, bool showLoading){
		// Each load overwrites downLoad.isShowLoading with its own argument, so a later download
		// inherits that setting.
		downLoad.isShowLoading = showLoading;
		downLoad.isLoading = true;
		LoadingObjContral loading = showLoading ? Util.PointLoading(gameObject, LoadingObjContral.LoadingType.Download) : null;
		AsyncOperation op = Application.LoadLevelAsync(name);
		while(!op.isDone){
			if(loading != null){
				loading.processNum = op.progress;
			}
			yield return null;
		}
		downLoad.isLoading = false;
		nowScenesName = name;
		//等新场景的对象一帧
		yield return null;
		if(executeMethodAfterLoad != null){
			foreach(GameObject go in Object.FindObjectsOfType<GameObject>()){
				go.SendMessage(executeMethodAfterLoad, param, SendMessageOptions.DontRequireReceiver);
			}
		}
		// Both are cleared even when unset, so each load needs them set beforehand.
		executeMethodAfterLoad = null;
		param = null;
	}
}
