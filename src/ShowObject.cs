/*
 * Opens one UI window at a time under a parent object, with optional login and VIP gating. Each
 * public entry point first checks checkLogin against the student info manager, and Show and
 * ShowNoRet then check checkVIP. A failed VIP check opens a VIP-only dialog under the main camera
 * instead. Windows come from showPrefab or from Resources paths and are placed under parentObj,
 * which falls back to the object tagged MainCamera and keeps that value. The instantiateObject
 * field holds the current window, and each path that creates one destroys the previous window
 * first. The confirm variants point the new ConfirmWindow at an object and a method name.
 */
using UnityEngine;

public class ShowObject : GlobalBase
{

	/// 下拉菜单按钮
	public GameObject showPrefab;

	/// 向目标游戏物体发送选择消息
	public GameObject targetObject;

	/// 挂载当前脚本的游戏物体
	public GameObject parentObj;

	/// <summary>
	/// The window this component currently owns. Creation paths replace it, DestoryObject destroys
	/// it, and CloseObject forgets it without destroying it.
	/// </summary>
	public GameObject instantiateObject;

	/// 是否判断登录
	public bool checkLogin = false;

	///是否判断VIP下载权限
	public bool checkVIP = false;

	/// 按钮点击后相应事件名
	public string method;


	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Runs the same checks and steps as Show but returns nothing.
	/// </summary>
	public void ShowNoRet ()
	{
		// If this login check fails, it returns silently, and the current window is left in place.
		if (checkLogin) {
			if (!getStudentInfoManager().IsLogin) {
				return;
			}
		}
		if (checkVIP) {
			if (!getStudentInfoManager().IsVIPWithOutLog) {
				// The VIP-only dialog is not stored in instantiateObject, so DestoryObject and
				// CloseObject never touch it.
				GameObject VIPOnlyWindowPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/Windows/DialogWindow/VIPOnlyWindow"));
				Util.initGameObjectTransform(VIPOnlyWindowPrefab, GameObject.FindGameObjectWithTag("MainCamera"));
				Util.AddDepth(VIPOnlyWindowPrefab, Util.MaxDepth(GameObject.FindGameObjectWithTag("MainCamera")));
				return;
			}
		}
		if (showPrefab == null)
			return;
		GameObject obj = ShowPrefab(showPrefab);
		if (targetObject != null) {
			// The new window is passed as the argument. DontRequireReceiver means no error is
			// raised if targetObject has no method with that name.
			targetObject.SendMessage (method, obj, SendMessageOptions.DontRequireReceiver);
		}

	}

	// 显示使用餐喜卡窗体
	public void ShowCXK()
	{
		if (checkLogin) {
			if (!getStudentInfoManager().IsLogin) {
				return;
			}
		}

		string systemtype = Util.getSystemType ();
		// Here the old window is removed only after login passes. SetFullcodeToShow and the
		// SetCXKcodeToShow and confirm methods remove it before the login check, so a failed login
		// still closes their current window.
		DestoryObject ();
		instantiateObject = (GameObject)Instantiate (Resources.Load ("Prefabs/Windows/SetCXK"));

		if (parentObj == null) {
			// The fallback is stored in the field, so later calls reuse the camera without
			// searching again.
			parentObj = GameObject.FindGameObjectWithTag("MainCamera");
		}

		Util.initGameObjectTransform(instantiateObject, parentObj);
		Util.AddDepth(instantiateObject, Util.MaxDepth(parentObj));
	}

	//点击显示游戏物体
	public GameObject Show()
	{
		//判断登录
		if (checkLogin) {
			if (!getStudentInfoManager ().IsLogin) {
				return null ;
			}
		}
		//判断VIP权限
		if (checkVIP) {
			if (!getStudentInfoManager().IsVIPWithOutLog) {
				GameObject VIPOnlyWindowPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/Windows/DialogWindow/VIPOnlyWindow"));
				Util.initGameObjectTransform(VIPOnlyWindowPrefab, GameObject.FindGameObjectWithTag("MainCamera"));
				Util.AddDepth(VIPOnlyWindowPrefab, Util.MaxDepth(GameObject.FindGameObjectWithTag("MainCamera")));
				return null;
			}
		}
		
		if (showPrefab == null)
			return null;
		GameObject obj = ShowPrefab(showPrefab);
		if (targetObject != null) {
			targetObject.SendMessage(method, obj,SendMessageOptions.DontRequireReceiver);
		}
		return obj;
	}
	
	//实例化游戏物体并输入查询码
	public void SetFullcodeToShow()
	{
		DestoryObject ();
		if (checkLogin) {
			if (!getStudentInfoManager().IsLogin) {
				return ;
			}
		}
		string systemtype = Util.getSystemType ();
		instantiateObject = (GameObject)Instantiate (Resources.Load ("Prefabs/Windows/SetFullcodeWindow"));
		
		if (parentObj == null) {
			parentObj = GameObject.FindGameObjectWithTag ("MainCamera");
		}
		
		Util.initGameObjectTransform(instantiateObject, parentObj);
		Util.AddDepth(instantiateObject, Util.MaxDepth(parentObj));
	}
	//实例化游戏物体并输入查询码
	public void SetCXKcodeToShow()
	{
		DestoryObject ();
		if (checkLogin) {
			if (!getStudentInfoManager().IsLogin) {
				return ;
			}
		}
		string systemtype = Util.getSystemType ();
		instantiateObject = (GameObject)Instantiate (Resources.Load ("Prefabs/Windows/SetCXK"));
		
		if (parentObj == null) {
			parentObj = GameObject.FindGameObjectWithTag("MainCamera");
		}
		
		Util.initGameObjectTransform(instantiateObject, parentObj);
		Util.AddDepth(instantiateObject, Util.MaxDepth(parentObj));
	}

	//实例化游答题型游戏物体
	public void ConfirmToShow()
	{
		DestoryObject ();
		if (checkLogin) {
			if (!getStudentInfoManager().IsLogin) {
				return ;
			}
		}
		string systemtype = Util.getSystemType ();
		// A system type of "1" or "2" selects PressToConfirmWindow; any other value selects
		// AnswerToConfirm.
		if (systemtype.Equals ("1") || systemtype.Equals ("2")) {
			instantiateObject = (GameObject)Instantiate (Resources.Load ("Prefabs/Windows/PressToConfirmWindow"));
		}
		else {
			instantiateObject = (GameObject)Instantiate (Resources.Load ("Prefabs/Windows/AnswerToConfirm"));
		}
		if (parentObj == null) {
			parentObj = GameObject.FindGameObjectWithTag("MainCamera");
		}
		Util.initGameObjectTransform(instantiateObject, parentObj);
		Util.AddDepth(instantiateObject, Util.MaxDepth(parentObj));
		// The dialog targets this object with the method name "Show", so the confirm path leads
		// back into Show with its login and VIP checks.
		instantiateObject.GetComponent<ConfirmWindow>().target = gameObject;
		instantiateObject.GetComponent<ConfirmWindow>().confirmFunction = "Show";
	}

	//实例化游答题型游戏物体
	public void ConfirmToShowSelfFunction(GameObject gameObj,string function)
	{
		DestoryObject ();
		if (checkLogin) 
		{
			if (!getStudentInfoManager().IsLogin) 
			{
				return ;
			}
		}

		string systemtype = Util.getSystemType ();
		if (systemtype.Equals ("1") || systemtype.Equals ("2")) 
		{
			instantiateObject = (GameObject)Instantiate (Resources.Load ("Prefabs/Windows/PressToConfirmWindow"));
		}
		else 
		{
			instantiateObject = (GameObject)Instantiate (Resources.Load ("Prefabs/Windows/AnswerToConfirm"));
		}
		if (parentObj == null) {
			parentObj = GameObject.FindGameObjectWithTag("MainCamera");
		}
		Util.initGameObjectTransform(instantiateObject, parentObj);
		Util.AddDepth(instantiateObject, Util.MaxDepth(parentObj));
		// Same as ConfirmToShow, except that the caller chooses which object and method the dialog
		// targets.
		instantiateObject.GetComponent<ConfirmWindow>().target = gameObj;
		instantiateObject.GetComponent<ConfirmWindow>().confirmFunction = function;
	}

	//删除实例化的游戏物体
	public void DestoryObject()
	{
		if (instantiateObject != null) {
			// DestroyImmediate removes the window at once, so the replacement created next never
			// exists alongside it in the same frame.
			DestroyImmediate(instantiateObject);
			instantiateObject = null;
		}
	}
	public void CloseObject()
	{
		if (instantiateObject != null) {
			// Asks the window to close itself by message and then drops the reference, so a later
			// DestoryObject will not act on it.
			instantiateObject.SendMessage("Close",SendMessageOptions.DontRequireReceiver);
			instantiateObject = null;
		}
	}
	
	//克隆一个游戏物体
	private GameObject ShowPrefab (GameObject go)
	{
		DestoryObject ();
		if (parentObj == null) {
			parentObj = GameObject.FindGameObjectWithTag("MainCamera");
		}
		if(instantiateObject != null){
			DestroyImmediate(instantiateObject);
		}
		instantiateObject = (GameObject)Instantiate (go);
		// The clone is attached by hand, with unit scale and zero local position under the parent,
		// rather than through Util.initGameObjectTransform as the Resources-loaded windows are.
		instantiateObject.transform.parent = parentObj.transform;
		instantiateObject.transform.localScale = Vector3.one;
		instantiateObject.transform.localPosition = Vector3.zero;
		Util.AddDepth (instantiateObject, Util.MaxDepth(parentObj));
		return instantiateObject;
	}
	// Update is called once per frame
	void Update ()
	{
	}

}
