/*
 * Validation reports the first empty input by its object name and returns false; otherwise it
 * clears the tip.
 */
using UnityEngine;

//表单必填检查
public class FormBase : MonoBehaviour {
	public UIInput[] inputs;
	public UILabel errorTipLabel;

	public bool Validation(){
		foreach(UIInput input in inputs){
			if(string.IsNullOrEmpty(input.value)){
				errorTipLabel.text = "提示:" + input.name + "不能为空.";
				return false;
			}
		}
		errorTipLabel.text = string.Empty;
		return true;
	}
}
