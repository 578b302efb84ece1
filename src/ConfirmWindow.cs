/*
 * Confirm notifies the target by SendMessage and then closes, which destroys the window through
 * WindowBase; Update keeps messageLabel showing message every frame.
 */
using UnityEngine;

//确认窗口：确认后向target发送confirmFunction
public class ConfirmWindow : WindowBase {
	public GameObject target;
	public string confirmFunction;
	public string message;
	public UILabel messageLabel;

	public void Confirm(){
		if(target != null){
			target.SendMessage(confirmFunction, SendMessageOptions.DontRequireReceiver);
		}
		Close();
	}

	public virtual void Update(){
		if(messageLabel != null && message != null){
			messageLabel.text = message;
		}
	}
}
