/*
 * Sends the player to the scene named in loadScene when Escape is pressed. Update checks the key
 * and a non-empty loadScene, then calls ReturnToMain, which looks up the global scenes object. For
 * the listed card and game scenes, and for the read and pinyin scenes, it stores a method name and
 * parameter on that ScenesManager and starts an async load. Otherwise, or when no scenes object
 * exists, it loads the scene directly.
 */
using UnityEngine;

public class LoadSceneByESC : MonoBehaviour {
	
	public ScenesManager scenesManager;
	//与动态加载场景相关的两个变量
	//加载场景的名字
	public string loadScene;
	//是否显示读取场景的loading信息
	public bool showLoadingScene;

	// Use this for initialization
	void Start () {
	 	GameObject gameObject = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_SCENES);
		if(gameObject != null){
			scenesManager = gameObject.GetComponent<ScenesManager>();
		}
	}
	public void ReturnToMain(){
		GameObject gameObject = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_SCENES);
		if(gameObject != null){

			ScenesManager manager = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_SCENES).GetComponent<ScenesManager>();
			// nowScenesName is the scene being left, so this choice decides what the loaded scene
			// is told to show. For example, leaving SCENE_READ sets ShowReadList with the current
			// read id.
			if(manager.nowScenesName == GlobalStaticParameter.SCENE_STUDY_CARD 
				|| manager.nowScenesName == GlobalStaticParameter.SCENE_ASSOCIATE_CARD 
				|| manager.nowScenesName == GlobalStaticParameter.SCENE_STRUCTURE_CARD
				|| manager.nowScenesName == GlobalStaticParameter.SCENE_GAME
				|| manager.nowScenesName == GlobalStaticParameter.SCENE_INTELLECT_GAME
				|| manager.nowScenesName == GlobalStaticParameter.SCENE_SITUATION_CARD){
				//当退回进来的场景为任务卡的时候
				DayContent content = GlobalParameterDict.getValue(GlobalStaticParameter.GLOBAL_PARAMER_NOWDAY) as DayContent;
				// The method name and param are stored on the manager before loadSceneAsync
				// starts. Here the current day's content is passed along.
				manager.executeMethodAfterLoad = "ShowDayContent";
				manager.param = content;
			}else if(manager.nowScenesName == GlobalStaticParameter.SCENE_READ){
				//退回阅读场景
				string readId = GlobalParameterDict.getValue(GlobalStaticParameter.GLOBAL_NOWREADID) as string;
				manager.executeMethodAfterLoad = "ShowReadList";
				manager.param = readId;
			}else if(manager.nowScenesName == GlobalStaticParameter.SCENE_PINYIN_STUDY){
				//退回拼音场景
				manager.executeMethodAfterLoad = "ShowPinyin";
			}else{
				//直接转场
				Application.LoadLevel(loadScene);
				// Returning here skips the async load below, so only the listed scenes go through
				// loadSceneAsync.
				return;
			}
			// Reached for every branch but the one that has already called Application.LoadLevel.
			if(manager != null){
				StartCoroutine(manager.loadSceneAsync(loadScene, showLoadingScene));
			}
		}else{
			//直接转场
			Application.LoadLevel(loadScene);
		}
	}
	// Update is called once per frame
	void Update () {
	
		// A null or empty loadScene turns Escape handling off entirely.
		if (Input.GetKeyDown(KeyCode.Escape)  
            && loadScene != null 
            && !loadScene.Equals(string.Empty))
        {
			ReturnToMain();
        }
	}
}
