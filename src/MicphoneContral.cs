/*
 * Records short microphone clips, checks them for silence, then saves and uploads them. OnEnable
 * lists the devices. OpenMic or StartRecord record into clip on the default device at 11025 Hz and
 * attach it to the AudioSource, and StopRecord ends recording. SaveClip shows a help window for a
 * silent clip; otherwise it writes a wav file per student and posts its bytes through
 * UpdateRecord. Update keeps the mic icon and isRecording in step with the microphone.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
[RequireComponent(typeof (AudioSource))]
public class MicphoneContral : MonoBehaviour {
	//麦克风设备
	public string[] devices;
	//麦克风默认值
	public string defaultDevice;
	//录音时长
	public int recordTime = 2;
	//录音声音
	public AudioClip clip;
	//录音时的最小声音
	public float minSound = 1000f;
	//录音状态
	public bool isRecording;
	//是否隐藏未录音的状态
	public bool hideNotRecord = true;
	//数据请求服务
	public DataRequestBase dataRequestAPIImp;
	public DownLoadBase downloadService;
	//ID
	public string poemId;
	//无声音提示
	public GameObject noVoicePrefab;
	public GameObject noVoiceObj;
	//麦克风图标
	public GameObject micObj;
	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable(){
		InitDevice();
	}
	
	/// <summary>
	/// Shows the error message.
	/// </summary>
	/// <param name="msg">Message.</param>
	public void ShowErrorMessage(string msg)
	{
		MessageCenter message = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_MESSAGE).GetComponent<MessageCenter>();
		message.ShowMessageError(1f, msg);
	}
	
	/// <summary>
	/// 初始化音频设备
	/// </summary>
	private void InitDevice (){
		devices = Microphone.devices;
		// With no devices, defaultDevice is null. The recording calls pass null either way, which
		// selects Unity's default microphone.
		defaultDevice = devices.Length > 0 ? devices[0] : null;
	}
	
	public  bool CheckMic(){
		if(Microphone.devices.Length<1)
		{
			ShowErrorMessage("没有麦克风，不能录音了。");
			return false;
		}
		return true;
		
	}
	
	public void OpenMic(){
		if( CheckMic()==false )
		return;
		try{
			clip = null;
			// Records a non-looping clip of recordTime seconds. Clearing clip first means a
			// throwing Start leaves clip null rather than holding the previous recording.
			clip =  Microphone.Start(null,false,recordTime,11025);
			GetComponent<AudioSource>().clip = clip;
		}catch(Exception){
			ShowErrorMessage("没有麦克风，不能录音了。");
		}
	}
	
	/// <summary>
	/// 录音，带时间
	/// </summary>
	/// <param name="time">Time.</param>
	public void StartRecord(int time){
		if( CheckMic()==false )
		return;
		try{
			clip = null;
			// Same as OpenMic, but the length in seconds comes from the caller.
			clip =  Microphone.Start(null,false,time,11025);
			GetComponent<AudioSource>().clip = clip;
		}catch(Exception){
			ShowErrorMessage("没有麦克风，不能录音了。");
		}
	}
	//停止录音
	public void StopRecord(){
		Microphone.End(null);
	}
	
	IEnumerator playRecord(){
		// Waits until recording stops before playing and reading the samples.
		while(Microphone.IsRecording(null)){
			yield return 0;
		}
		GetComponent<AudioSource>().Play();
		float[] samples = new float[clip.samples*clip.channels];
		GetComponent<AudioSource>().clip.GetData(samples,0);
		//检测声音的数量
		int count1 =0;
		int count2 = 0;
		int count3 = 0;
		float sample = 0f;
		for(int i = 0;i<samples.Length;i++){
			sample += Mathf.Abs(samples[i]);
		}
	}
	/// <summary>
	/// Saves the clip as wav under a per-student Clips folder named by id and uploads it; a fully
	/// silent clip is not written and shows the no-voice help.
	/// </summary>
	public void SaveClip(string id){
		micObj.SetActive(false);
		//检测声音的为0
		if(!DetectiveVoice()){
			ShowNoVoiceHelp();
			return;
		}
		StudentInfoManager studentInfoManager = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO).GetComponent<StudentInfoManager>();
		string path = string.Empty;
		// System types "1" and "2" use temporaryCachePath; any other type uses
		// streamingAssetsPath. The final path is base/Sid/Clips/id.
		if(Util.getSystemType().Equals("2")){
			path = Path.Combine(Application.temporaryCachePath,studentInfoManager.Student.Sid);
		}else if(Util.getSystemType().Equals("1")){
			path = Path.Combine(Application.temporaryCachePath,studentInfoManager.Student.Sid);
		}else{
			path = Path.Combine(Application.streamingAssetsPath,studentInfoManager.Student.Sid);
		}
		path = Path.Combine(path,"Clips");
		if(!Directory.Exists(path)){
			Directory.CreateDirectory(path);
		}
		poemId = id;
		path = Path.Combine(path,id);
		// Save gets the path without an extension, and the bytes are then read back from that path
		// plus ".wav".
		AudioSave.Save(path,audio.clip);
		UpdateRecord(File.ReadAllBytes(path + ".wav"));
	}
	//保存录音
	private void UpdateRecord(byte[] sound){
		StudentInfoManager studentInfoManager = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO).GetComponent<StudentInfoManager>();
		Hashtable ht = new Hashtable();
		// The request names finish as its callback. It carries the student id, the poem id stored
		// by SaveClip and the wav bytes.
		ht.Add("method","savePoemRecord");
		ht.Add("callBack","finish");
		ht.Add("sid",studentInfoManager.Student.Sid);
		ht.Add("poemId",poemId);
		ht.Add("file",sound);
		ht.Add("fileName",poemId + ".wav");
		ht.Add("fileType","audio/x-wav");
		dataRequestAPIImp.PostToServer<string>(gameObject,ht,DataRequestBase.ServerType.API,true,null);
	}
	private void finish(){

	}
	/// <summary>
	/// 检测是否有声音
	/// </summary>
	public bool DetectiveVoice(){
		// Sums absolute values over all channels. A 2-second mono clip at 11025 Hz gives 22050
		// samples.
		float[] samples = new float[clip.samples*clip.channels];
		float sample = 0f;
		audio.clip.GetData(samples,0);
		for(int i = 0;i<samples.Length;i++){
			sample += Mathf.Abs(samples[i]);
		}
		if(sample == 0f){
			return false;
		}
		return true;
	}
	/// <summary>
	/// 检测是否有声音
	/// 同时对MinSound进行扭转，让音量偏低的机器可以正常录音
	/// </summary>
	public bool DetectiveSound(){
		float[] samples = new float[clip.samples*clip.channels];
		float sample = 0f;
		audio.clip.GetData(samples,0);
		for(int i = 0;i<samples.Length;i++){
			sample += Mathf.Abs(samples[i]);
		}
		
		if(sample > minSound ){
			return true;
		}
		// For example, a failed check with minSound 1000 sets it to 950. From 120 it drops to 100
		// and then stays at 100.
		minSound = (minSound - 50f) >100f?(minSound-50f):100f;
		return false;
	}
	//显示无声音帮助
	private void ShowNoVoiceHelp(){
		if(noVoiceObj != null){
			GameObject.Destroy(noVoiceObj);
		}
		// Any earlier help window is destroyed first, so one instance exists at a time. The new
		// one is placed at local origin with unit scale.
		noVoiceObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/item/NoVoiceHelpWindow"));
		Transform parent = null;
		noVoiceObj.transform.localPosition = Vector3.zero;
		noVoiceObj.transform.localScale = Vector3.one;
	}
	// Update is called once per frame
	void Update () {
		// With hideNotRecord false the icon stays shown even when nothing is recording.
		if(Microphone.IsRecording(null) == false && hideNotRecord){
			micObj.SetActive(false);
			isRecording = false;
		}else{
			// isRecording is refreshed from the microphone only in this branch.
			isRecording = Microphone.IsRecording(null);
			micObj.SetActive(true);
		}
	}
}
