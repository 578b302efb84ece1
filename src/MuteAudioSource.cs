/*
 * Mutes or unmutes one AudioSource and keeps the choice in GlobalParameterDict under
 * audioSourceFlag, so the setting outlives this component. Awake polls every half second until a
 * manager exists and then registers with it. Start applies the stored value. The Temp methods
 * change mute without storing it, and the toggle value means sound on.
 */
using UnityEngine;
using System.Collections;

public class MuteAudioSource : GlobalBase {
	public AudioSource audioSource;
	public string audioSourceFlag;
	//是否禁音
	public bool isMute = false;
	public UIToggle toggle;

	void Awake(){
		StartCoroutine("AddToManager");
	}
	void OnDisable(){
		// Disabling stops the registration polling. Awake does not run again, so re-enabling does
		// not restart it.
		StopCoroutine("AddToManager");
	}
	
	IEnumerator  AddToManager(){
		while(getMuteAudioSourceManager() == null){
			yield return new WaitForSeconds(0.5f);
		}

		//添加到管理类
		getMuteAudioSourceManager().AddToManager(this);
	}
	
	// Use this for initialization
	void Start () {
		GetNowMute();
	}
	/// <summary>
	/// 临时置为禁音
	/// </summary>
	public void SetAudioSourceMuteTemp(){
		audioSource.mute = true;
		isMute = true;
		//按钮不处理，因为临时。
	}
	/// <summary>
	/// 临时置为开音
	/// </summary>
	public void SetAudioSourceUnMuteTemp(){
		// Restores the stored setting rather than forcing sound on. With nothing stored, it
		// unmutes.
		object o = GlobalParameterDict.getValue(audioSourceFlag);
		if(o != null){
			isMute = (bool)o;
		}else{
			isMute = false;
		}
		audioSource.mute = isMute;
		//按钮不处理，因为临时。
	}
	/// <summary>
	/// 关闭自己的声音
	/// </summary>
	public void SetAudioSourceMute(){
		audioSource.mute =true;
		isMute = true;
		// Stores audioSource.mute, which equals isMute, so later reads can cast the value back to
		// bool.
		GlobalParameterDict.setValue(audioSourceFlag,audioSource.mute);
		ChangeToggle();
	}
	/// <summary>
	/// 开启自己的声音
	/// </summary>
	public void SetAudioSourceUnMute(){
		audioSource.mute = false;
		isMute = false;
		GlobalParameterDict.setValue(audioSourceFlag,audioSource.mute);
		ChangeToggle();
	}
	/// <summary>
	/// 更换开启和关闭声音
	/// </summary>
	public void ChangeAudioSourceMute(){
		// The stored value wins over isMute, so a temporary mute does not flip the saved setting
		// the wrong way. For example, after SetAudioSourceMuteTemp with false stored, this reads
		// false and mutes.
		object  o = GlobalParameterDict.getValue(audioSourceFlag);
		if(o != null){
			isMute = (bool)o;
		}
		if(isMute){
			SetAudioSourceUnMute();
		}else{
			SetAudioSourceMute();
		}
	}
	private void ChangeToggle(){
		if(toggle != null){
			toggle.value = !isMute;
		}
	}
	/// <summary>
	/// 获取目前是否禁音
	/// </summary>
	private void GetNowMute(){
		object  o = GlobalParameterDict.getValue(audioSourceFlag);
		if(o != null){
			isMute = (bool)o;
		}
		if(isMute){
			SetAudioSourceMute();
		}else{
			SetAudioSourceUnMute();
		}
	}
	void Update () {
	}
}
