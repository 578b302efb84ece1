/*
 * Instantiates the StringMessage prefab under the main camera and starts its timed hide. Before
 * that, it adds the highest widget depth found under the camera to each of the message's widgets;
 * that depth is counted after parenting, so the message's own widgets are included.
 */
using UnityEngine;

//消息中心：显示自动隐藏的提示
public class MessageCenter : MonoBehaviour {

	public void ShowMessage(float seconds, string text){
		GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/GlobalPrefabs/StringMessage"));
		GameObject root = GameObject.FindGameObjectWithTag(GlobalStaticParameter.GLOBAL_TAG_MAINCAMERA);
		if(root != null){
			Util.initGameObjectTransform(obj, root);
			Util.AddDepth(obj, Util.MaxDepth(root));
		}
		StringMessageContral message = obj.GetComponent<StringMessageContral>();
		message.ShowContent = text;
		message.showTime = seconds;
		message.StartHide();
	}

	public void ShowMessageError(float seconds, string text){
		ShowMessage(seconds, text);
	}
}
