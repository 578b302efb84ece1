/*
 * Drives the login window and its phone-based side flows: password login, silent auto-login from
 * the last saved record, auto-registration, registration with an SMS code, password recovery and
 * binding a phone. Each action validates input and builds a Hashtable whose method entry selects
 * the server operation and whose callBack entry matches the name of a handler below; it then posts
 * the table through dataRequestAPIImp. Handlers treat a message code of "1" as success. The
 * code-request handlers store phonesid and phone, and the later register, recovery and save-phone
 * steps compare input against them, so a code must be requested before those steps can pass. A
 * successful login copies the returned data into the student info manager and global parameters,
 * records a login log and notifies target through callbackMethod.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginWindowContral : WindowBase
{

    /// <summary>
    /// Sends every request of this window; its isShowLoading flag is switched by IsHideMessage.
    /// </summary>
    public DataRequestBase dataRequestAPIImp;
    public UIInput sid;//用户名
    public UIInput password;//密码
	/// <summary>
	/// After a successful login, callbackMethod is sent to this object with SendMessage; a null
	/// target skips the call, and a missing receiver is ignored.
	/// </summary>
	public GameObject target;
	public string callbackMethod;
	public UILabel sidLabel;
	public UILabel passwordLabel;
	public UILabel errorTipLabel;


	/// <summary>
	/// formObj is the login form; registerBackObj is the panel that shows the sid and password of
	/// an account just created and logged in.
	/// </summary>
	public GameObject formObj;
	public GameObject registerBackObj;

	public GameObject registerObj;
	public GameObject forgetPWForm;

	/// <summary>
	/// Its Validation result is the only input check Login performs.
	/// </summary>
	public FormBase form;
	/// <summary>
	/// When true, ShowMessage and ShowError do nothing; change it through IsHideMessage so the
	/// loading indicator follows.
	/// </summary>
	public bool isHideMessage=false;
    /// <summary>
    /// Countdown buttons and error label captured by the latest GetVerCode or GetVerCodeSavePhone
    /// call, so the matching callback can restore the request button when the server rejects the
    /// request.
    /// </summary>
    GameObject VerButton;
    GameObject VerCanButton;
    UILabel errorVerTipLabel;
    /// <summary>
    /// phonesid and phone come from the last successful code response; vercode is kept by
    /// ForgetPWTwo for ForgetPWTwoSave.
    /// </summary>
    string phonesid;
    string phone;
    string vercode;

    //这四个值在注册、修改密码、保存手机时时使用

    void Start() 
	{
		
	}

	/// <summary>
	/// Shows a one-second message through the message center unless messages are hidden.
	/// </summary>
	void ShowMessage(string msg)
	{
		if(!isHideMessage)
		{
			getMessageCenter().ShowMessage(1f,msg);
		}
	}

	void ShowError(string msg)
	{
		if(!isHideMessage)
		{
			errorTipLabel.text = msg;
		}
	}


	/// <summary>
	/// Hidden messages go together with a hidden loading indicator: true turns isShowLoading off,
	/// false turns it back on.
	/// </summary>
	bool IsHideMessage
	{
		get{return isHideMessage;}
		set{
            isHideMessage = value;
			if(isHideMessage)
			{
				dataRequestAPIImp.isShowLoading = false;
			}
			else
			{
				dataRequestAPIImp.isShowLoading = true;
			}
		}
	}
	/// <summary>
	/// Opens the login form with the registration result panel hidden, and prefills sid and
	/// password from the most recent login log if one exists.
	/// </summary>
	public override void Show()
	{
		base.Show();
		formObj.SetActive(true);
		registerBackObj.SetActive(false);
        Loginlog log = getDBManager().GetLastLoginLog();
        if (log != null)
        {
            sid.value = log.Sid;
            password.value = log.Password;
        }
	}
	/// <summary>
	/// Reopens the form for a given sid after deleting its saved login record, so the sid is filled
	/// in but the password field starts empty.
	/// </summary>
	public void ShowNowSidAndDeleteSid(string value)
	{
		base.Show();
		formObj.SetActive(true);
		registerBackObj.SetActive(false);
		getDBManager().DeleteLoginLog(value);
		sid.value=value;
		password.value = string.Empty;

	}
	/// <summary>
	/// Silent login: messages and the loading indicator are hidden and the window is scaled to zero
	/// so nothing appears. If no login log is saved, no request is sent and the window stays
	/// invisible.
	/// </summary>
	public void LoginAuto()
	{
		IsHideMessage = true;
		transform.localScale = Vector3.zero;
		Loginlog log = getDBManager().GetLastLoginLog();
		if(log != null)
		{
			LoginWithLog(log);
		}
	}
    bool checkInput()
	{
		return form.Validation();
	}
	//登录提交
	public void Login()
	{
		// Messages are turned back on here because LoginAuto may have hidden them earlier.
		IsHideMessage = false;
		if(checkInput())
		{
            // The current session is logged out before every login post, in each of the login
            // paths of this class.
            getStudentInfoManager().Logout();
			Hashtable p = new Hashtable();
	        p.Add("method", "login");
	        p.Add("callBack", "LoginCallBack");
	        p.Add("sid",sid.value);
	        p.Add("password", password.value);
			p.Add("source",Util.getSystemType());
	
	        // The reply is routed to LoginCallBack through the callBack entry above.
	        dataRequestAPIImp.PostToServer<LoginReturnObj>(gameObject, p,DataRequestBase.ServerType.Login,true);
		}
	}
	/// <summary>
	/// Posts a saved sid and password. It leaves IsHideMessage as it is, so a call from LoginAuto
	/// stays silent.
	/// </summary>
	public void LoginWithLog(Loginlog log)
	{
        getStudentInfoManager().Logout();
		Hashtable p = new Hashtable();
        p.Add("method", "login");
        p.Add("callBack", "LoginCallBack");
        p.Add("sid",log.Sid);
        p.Add("password", log.Password);
		p.Add("source",Util.getSystemType());
        
        dataRequestAPIImp.PostToServer<LoginReturnObj>(gameObject, p,DataRequestBase.ServerType.Login,true);
		
	}
	/// <summary>
	/// Login right after registration: the reply goes to LoginWithLogByAutoRegisterBack, which
	/// shows the new credentials instead of closing the window.
	/// </summary>
	void LoginWithLogByAutoRegister(Loginlog log)
	{
		IsHideMessage = false;
        getStudentInfoManager().Logout();
		Hashtable p = new Hashtable();
        p.Add("method", "login");
        p.Add("callBack", "LoginWithLogByAutoRegisterBack");
        p.Add("sid",log.Sid);
        p.Add("password", log.Password);
        
        dataRequestAPIImp.PostToServer<LoginReturnObj>(gameObject, p,DataRequestBase.ServerType.Login,true);
	}

	//自动注册
	public void AutoRegister()
	{
		// Requests a new account without any user input; AutoRegisterCallBack then logs in with
		// the returned sid and password.
		IsHideMessage = false;
		Hashtable p = new Hashtable();
        p.Add("method", "autoRegister");
        p.Add("callBack", "AutoRegisterCallBack");
        
        dataRequestAPIImp.PostToServer<Student>(gameObject, p,DataRequestBase.ServerType.Login,false);
	}
    /// <summary>
    /// 忘记密码处理
    /// </summary>
    public void ForgetPWOne(GameObject forgetPWFisrtObj)
    {
        // First recovery step: swaps the login form for the phone and code panel passed in.
        formObj.SetActive(false);
        forgetPWFisrtObj.SetActive(true);
    }
    /// <summary>
    /// Second recovery step. The phone must be 11 characters and equal the phone stored by
    /// getVerCodeCallBack, and the code must be 6 characters; a different 11-character number stops
    /// at the mismatch tip. On success the code is kept in vercode and the next panel shows
    /// phonesid.
    /// </summary>
    public void ForgetPWTwo(UIInput phone, UIInput ver, UILabel errorTipLabel,
          GameObject forgetPWFisrtObj, GameObject forgetPWSecondObj,UILabel sidLable)
    {
        errorTipLabel.text = string.Empty;

        string phoneString = phone.value;
        string verString = ver.value;
        if (phoneString == null || phoneString.Equals(string.Empty))
        {
            errorTipLabel.text = "提示:手机号码不能为空.";
            return;
        }
        else if (!CheckPhoneIsAble(phoneString))
        {
            errorTipLabel.text = "提示:您输入的手机号码有误.";
            return;
        }
        else if (!phoneString.Equals(this.phone))
        {
            errorTipLabel.text = "提示:手机号码与之前的不一致,请重新输入.";
            return;
        }
        else if (verString == null || verString.Equals(string.Empty))
        {
            errorTipLabel.text = "提示:验证码不能为空.";
            return;
        }
        else if (verString.Length != 6)
        {
            errorTipLabel.text = "提示:验证码输入有误.";
            return;
        }
        
        vercode = verString;
        forgetPWFisrtObj.SetActive(false);
        forgetPWSecondObj.SetActive(true);
        sidLable.text = phonesid;
    }
    /// <summary>
    /// Final recovery step: the new password must be 1 to 12 characters. The request sends phonesid
    /// and the stored vercode, not the entered phone, so that field only has to be present and 11
    /// characters long.
    /// </summary>
    public void ForgetPWTwoSave(UIInput phone, UIInput password, UILabel errorTipLabel)
    {
        errorTipLabel.text = string.Empty;
        string passwordString = password.value;
        string phoneString = phone.value;

        print(phoneString);

        if (phoneString == null || phoneString.Equals(string.Empty))
        {
            errorTipLabel.text = "提示:手机号码不能为空.";
            return;
        }
        else if (!CheckPhoneIsAble(phoneString))
        {
            errorTipLabel.text = "提示:您输入的手机号码有误.";
            return;
        }
        else if (passwordString == null || passwordString.Equals(string.Empty))
        {
            errorTipLabel.text = "提示:密码不能为空.";
            return;
        }
        else if (passwordString.Length > 12)
        {
            errorTipLabel.text = "提示:密码长度不能超过12个字符.";
            return;
        }
        Hashtable p = new Hashtable();
        p.Add("method", "ForgetPWSaveFor41");
        p.Add("callBack", "ForgetPWTwoSaveCallBack");
        p.Add("sid", phonesid);
        p.Add("password", passwordString);
        p.Add("vercode", vercode);

        dataRequestAPIImp.PostToServer<Vercode>(gameObject, p, DataRequestBase.ServerType.Login, true);
    }
    /// <summary>
    /// On success the returned Sid and Code fill the login fields and the recovery panel is swapped
    /// back for the login form. On failure the server text goes to this window's errorTipLabel
    /// field, not to the label passed to ForgetPWTwoSave.
    /// </summary>
    public void ForgetPWTwoSaveCallBack(Hashtable ret)
    {
        ServerMessage message = ret["message"] as ServerMessage;

        if (message.Code.Equals("1"))
        {
             Vercode vercode = ret["info"] as  Vercode;
            errorTipLabel.text = string.Empty;
            getMessageCenter().ShowMessageError(2F, message.Message);
            sid.value = vercode.Sid;
            password.value = vercode.Code;

            forgetPWForm.SetActive(false);
            formObj.SetActive(true);
            
        }
        else
        {
            errorTipLabel.text = message.Message;
        }
    }
    /// <summary>
    /// 带有验证码的注册处理
    /// </summary>
	public void Register()
	{
        // Opens the registration panel in place of the login form; a code must then be requested
        // with GetVerCode.
        formObj.SetActive(false);
		registerObj.SetActive(true);
	}
    /// <summary>
    /// Pre-check for registration. The code must be 6 characters and match the numeric pattern, so
    /// 123456 passes and 12ab56 fails. RegisterByVercode then repeats most checks and adds the
    /// phonesid match and the 12-character password limit.
    /// </summary>
    public void RegisterSave(UIInput phone, UIInput ver, UIInput password, UILabel errorTipLabel)
    {
        string phoneString = phone.value;
        string verString = ver.value;
        string passwordString = password.value;
        if (phoneString == null || phoneString.Equals(string.Empty))
        {
            errorTipLabel.text = "提示:您输入的手机号码为空.";
            return;
        }
        else if (!CheckPhoneIsAble(phoneString))
        {
            errorTipLabel.text = "提示:您输入的手机号码有误.";
            return;
        }
        else if (verString == null || verString.Equals(string.Empty))
        {
            errorTipLabel.text = "提示:验证码不能为空.";
            return;
        }
        else if (verString.Length != 6 || !System.Text.RegularExpressions.Regex.IsMatch(verString, @"^[+-]?\d*[.]?\d*$"))
        {
            errorTipLabel.text = "提示:验证码输入有误.";
            return;
        }
        else if (passwordString == null || passwordString.Equals(string.Empty))
        {
            errorTipLabel.text = "提示:密码输入有误.";
            return;
        }

        // The button fields passed here are the ones stored by the last GetVerCode call.
        RegisterByVercode(phone, ver, password, VerButton, VerCanButton, errorTipLabel);
    }
    /// <summary>
    /// 带有验证码的注册处理
    /// </summary>
    public void GetVerCode(UIInput phone, UIInput ver, GameObject VerButton, GameObject VerCanButton, UILabel errorTipLabel)
    {
        
        // Requests an SMS code for registration or recovery. Once an 11-character phone passes,
        // the code field is cleared, the shared countdown is set to 120 seconds and the button is
        // swapped for its countdown. type is N when the pressed button is named NewVerButton and F
        // otherwise.
        string phoneString = phone.value;
        string verString = ver.value;
        if (phoneString == null || phoneString.Equals(string.Empty))
        {
            errorTipLabel.text = "提示:您输入的手机号码为空.";
            
            return;
        }
        else if (!CheckPhoneIsAble(phoneString))
        {
            errorTipLabel.text = "提示:您输入的手机号码有误.";
            return;
        }
        ver.value = string.Empty;
        VerCanTime.remainTime = 120F;
        this.VerButton = VerButton;
        this.VerCanButton = VerCanButton;
        this.errorVerTipLabel = errorTipLabel;
        this.VerButton.SetActive(false);
        this.VerCanButton.SetActive(true);
        errorVerTipLabel.text = string.Empty;
        string type = "F";
        if (VerButton.name.Equals("NewVerButton"))
        {
            type = "N";
        }
        Hashtable p = new Hashtable();
        p.Add("method", "getVerCodeForPWD");
        p.Add("callBack", "getVerCodeCallBack");
        p.Add("phone", phoneString);
        p.Add("type", type);
        dataRequestAPIImp.PostToServer<Vercode>(gameObject, p, DataRequestBase.ServerType.Login, true);
    }
    /// <summary>
    /// Success stores phonesid and phone for the later comparisons. Failure shows the server text
    /// and brings the request button back, so the user can retry without waiting for the countdown.
    /// </summary>
    public void getVerCodeCallBack(Hashtable ret)
    {
        ServerMessage message = ret["message"] as ServerMessage;

        if (message.Code.Equals("1"))
        {
            print(ret["info"].ToString());
            Vercode vercode = ret["info"] as  Vercode;
			phonesid = vercode.Sid;
            this.phone = vercode.Phone;
        }
        else
        {
            errorVerTipLabel.text = message.Message;
            VerButton.SetActive(true);
            VerCanButton.SetActive(false);
        }
    }
    /// <summary>
    /// The entered phone must equal phonesid from the code response, and the password must be 1 to
    /// 12 characters. The phone is then sent as the new account's sid, together with the password
    /// and code.
    /// </summary>
    public void RegisterByVercode(UIInput phone, UIInput ver, UIInput password, GameObject VerButton, GameObject VerCanButton, UILabel errorTipLabel)
    {
        errorTipLabel.text = string.Empty;
        string phoneString = phone.value;
        string verString = ver.value;
        string passwordString = password.value;
        if (phoneString == null || phoneString.Equals(string.Empty))
        {
            errorTipLabel.text = "提示:您输入的手机号码为空.";
            return;
        }
        else if (!CheckPhoneIsAble(phoneString))
        {
            errorTipLabel.text = "提示:您输入的手机号码有误.";
            return;
        }
        else if (!phoneString.Equals(phonesid))
        {
            errorTipLabel.text = "提示:手机号码与之前的不一致,请重新输入.";
            return;
        }
        else if (verString == null || verString.Equals(string.Empty))
        {
            errorTipLabel.text = "提示:您输入的验证码为空.";
            return;
        }
        else if (verString.Length != 6)
        {
            errorTipLabel.text = "提示:您输入的验证码有误.";
            return;
        }
        else if (passwordString == null || passwordString.Equals(string.Empty))
        {
            errorTipLabel.text = "提示:您输入的密码为空.";
            return;
        }
        else if (passwordString.Length > 12)
        {
            errorTipLabel.text = "提示:密码长度不能超过12个字符.";
            return;
        }


            Hashtable p = new Hashtable();
            p.Add("method", "RegisterSave");
            p.Add("callBack", "RegisterByVercodeCallBack");
            p.Add("sid", phoneString);
            p.Add("password", passwordString);
            p.Add("vercode", verString);
            dataRequestAPIImp.PostToServer<Student>(gameObject, p, DataRequestBase.ServerType.Login, true);
    }
    /// <summary>
    /// A successful registration is followed at once by a login with the returned credentials; a
    /// failure shows the server text unless messages are hidden.
    /// </summary>
    public void RegisterByVercodeCallBack(Hashtable ret)
    {

        ServerMessage message = ret["message"] as ServerMessage;
        if (message.Code.Equals("1"))
        {
            Student student = ret["info"] as Student;
            getStudentInfoManager().Logout();
            Loginlog log = new Loginlog();
            log.Sid = student.Sid;
            log.Password = student.Password;
            LoginWithLogByAutoRegister(log);
        }
        else
        {
            ShowError(message.Message);
        }
    }
    /// <summary>
    /// 保存手机号
    /// </summary>
    /// <param name="phone"></param>
    /// <param name="ver"></param>
    /// <param name="VerButton"></param>
    /// <param name="VerCanButton"></param>
    /// <param name="errorTipLabel"></param>
    public void SavePhone(UIInput phone, UIInput ver, 
        GameObject VerButton, GameObject VerCanButton, UILabel errorTipLabel)
    {
        // Binds a phone to the logged-in student. After the same phone and code checks as
        // registration, the sid is read from the student info manager registered in
        // GlobalParameterDict, not from the input.
        errorTipLabel.text = string.Empty;
        string phoneString = phone.value;
        string verString = ver.value;
        if (phoneString == null || phoneString.Equals(string.Empty))
        {
            errorTipLabel.text = "提示:您输入的手机号码为空.";
            return;
        }
        else if (!CheckPhoneIsAble(phoneString))
        {
            errorTipLabel.text = "提示:您输入的手机号码有误.";
            return;
        }
        else if (!phoneString.Equals(phonesid))
        {
            errorTipLabel.text = "提示:手机号码与之前的不一致,请重新输入.";
            return;
        }
        else if (verString == null || verString.Equals(string.Empty))
        {
            errorTipLabel.text = "提示:您输入的验证码为空.";
            return;
        }
        else if (verString.Length != 6)
        {
            errorTipLabel.text = "提示:您输入的验证码有误.";
            return;
        }

        Student student = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO).GetComponent<StudentInfoManager>().Student;
        string sid = student.Sid;
        Hashtable p = new Hashtable();
        p.Add("method", "SavePhone");
        p.Add("callBack", "SavePhoneCallBack");
        p.Add("sid", sid);
        p.Add("phone", phoneString);
        p.Add("vercode", verString);
        dataRequestAPIImp.PostToServer<Student>(gameObject, p, DataRequestBase.ServerType.Login, true);

    }
    /// <summary>
    /// Success shows the server message for two seconds; failure goes to ShowError.
    /// </summary>
    public void SavePhoneCallBack(Hashtable ret)
    {
        ServerMessage message = ret["message"] as ServerMessage;

        if (message.Code.Equals("1"))
        {
            getMessageCenter().ShowMessageError(2F, message.Message);
        }
        else
        {
            ShowError(message.Message);
        }
    }
    /// <summary>
    /// Works like GetVerCode but calls a save-phone operation without the type entry, and its
    /// callback stores only phonesid.
    /// </summary>
    public void GetVerCodeSavePhone(UIInput phone, UIInput ver, GameObject VerButton, GameObject VerCanButton, UILabel errorTipLabel)
    {

        string phoneString = phone.value;
        string verString = ver.value;
        if (phoneString == null || phoneString.Equals(string.Empty))
        {
            errorTipLabel.text = "提示:您输入的手机号码为空.";

            return;
        }
        else if (!CheckPhoneIsAble(phoneString))
        {
            errorTipLabel.text = "提示:您输入的手机号码有误.";
            return;
        }
        ver.value = string.Empty;
        VerCanTime.remainTime = 120F;
        this.VerButton = VerButton;
        this.VerCanButton = VerCanButton;
        this.errorVerTipLabel = errorTipLabel;
        this.VerButton.SetActive(false);
        this.VerCanButton.SetActive(true);
        errorVerTipLabel.text = string.Empty;
        string type = "F";
        if (VerButton.name.Equals("NewVerButton"))
        {
            type = "N";
        }
        Hashtable p = new Hashtable();
        p.Add("method", "getVerCodeForSavePhone");
        p.Add("callBack", "GetVerCodeSavePhoneCallBack");
        p.Add("phone", phoneString);
        dataRequestAPIImp.PostToServer<Vercode>(gameObject, p, DataRequestBase.ServerType.Login, true);
    }
    /// <summary>
    /// Success keeps the returned Sid for the SavePhone comparison; failure restores the request
    /// button as in getVerCodeCallBack.
    /// </summary>
    public void GetVerCodeSavePhoneCallBack(Hashtable ret)
    {
        ServerMessage message = ret["message"] as ServerMessage;

        if (message.Code.Equals("1"))
        {
            print(ret["info"].ToString());
            Vercode vercode = ret["info"] as Vercode;
            phonesid = vercode.Sid;
        }
        else
        {
            errorVerTipLabel.text = message.Message;
            VerButton.SetActive(true);
            VerCanButton.SetActive(false);
        }
    }
    
	//自动注册CallBack
	void AutoRegisterCallBack(Hashtable ret)
	{
		// Shares the same flow as RegisterByVercodeCallBack: the new account is logged in through
		// LoginWithLogByAutoRegister.
		ServerMessage message = ret["message"] as ServerMessage;
		if(message.Code.Equals("1"))
		{
			Student student = ret["info"] as Student;
			getStudentInfoManager().Logout();
			Loginlog log = new Loginlog();
			log.Sid = student.Sid;
			log.Password = student.Password;
			LoginWithLogByAutoRegister(log);
		}
		else
		{
			ShowError(message.Message);
		}
	}
	/// <summary>
	/// Sets up the session like LoginCallBack but skips Yhmcode and the payment dictionaries. It
	/// then shows registerBackObj with the new sid and password and leaves the window open.
	/// </summary>
	void LoginWithLogByAutoRegisterBack(Hashtable ret)
	{
		ServerMessage message = ret["message"] as ServerMessage;
		if(message.Code.Equals("1"))
		{
			LoginReturnObj ro = ret["info"] as LoginReturnObj;
			formObj.SetActive(false);
			registerBackObj.SetActive(true);

            // The learned list is replaced with an empty one so nothing from a previous account
            // carries over.
            getStudentInfoManager().allLearnedList = new System.Collections.Generic.List<string>();
			getStudentInfoManager().Student = ro.Student;
			getStudentInfoManager().StudyTask = ro.StudyTask;
			getStudentInfoManager().CharacterAmount = ro.CharacterAmount;
			getStudentInfoManager().StudentServiceList = ro.StudentServiceList;
			getStudentInfoManager().TableTimestampList = ro.TableTimestampList;
            getStudentInfoManager().StudentConfig = ro.StudentConfig;
			getStudentInfoManager().JuniorTaskList = ro.JuniorTaskList;
			getStudentInfoManager().BookAmountList = ro.BookAmountList;
			getStudentInfoManager().PinyinStudyTask = ro.PinyinStudyTask;
            getStudentInfoManager().UserList = ro.UserList;
			// Both statistics timestamps are cleared for the new session.
			getStudentInfoManager().AbilityStatisticsTimeStamp = null;
			getStudentInfoManager().CharacterStatisticsTimeStamp = null;
			getStudentInfoManager().IsLogin = true;
			// Saving the login log lets Show and LoginAuto reuse these credentials later.
			getDBManager().InsertLoginLog(getStudentInfoManager().Student);
            if (target != null)
            {
                target.SendMessage(callbackMethod, SendMessageOptions.DontRequireReceiver);
            }
            
            
            sidLabel.text = getStudentInfoManager().Student.Sid;
            passwordLabel.text = getStudentInfoManager().Student.Password;
            // Every server parameter is copied into GlobalParameterDict, overwriting any value
            // under the same key.
            Dictionary<string,string> gp = ro.Param;
            foreach(KeyValuePair<string,string> keyValue  in gp)
            {
                GlobalParameterDict.setValue(keyValue.Key,keyValue.Value);
            }
			
			getMissionManager().UpdateMission(MissionManager.Type.character, "");
			getStudentInfoManager().GetDayStars();
		}
		else
		{
			ShowError(message.Message);
		}
	}
	
	//用户名登录返回数据
	void LoginCallBack(Hashtable ret)
	{
		// Password login reply. On success it fills the student info manager, copies the parameter
		// dictionaries, saves the login log, may open the save-mobile window, notifies target and
		// closes the window.
		ServerMessage message = ret["message"] as ServerMessage;
		if(message.Code.Equals("1"))
		{
            LoginReturnObj ro = ret["info"] as LoginReturnObj;
            getStudentInfoManager().allLearnedList = new System.Collections.Generic.List<string>();
            getStudentInfoManager().Student = ro.Student;
            getStudentInfoManager().StudyTask = ro.StudyTask;
            getStudentInfoManager().CharacterAmount = ro.CharacterAmount;
            getStudentInfoManager().StudentServiceList = ro.StudentServiceList;
            getStudentInfoManager().TableTimestampList = ro.TableTimestampList;
            getStudentInfoManager().StudentConfig = ro.StudentConfig;
            getStudentInfoManager().JuniorTaskList = ro.JuniorTaskList;
            getStudentInfoManager().BookAmountList = ro.BookAmountList;
            getStudentInfoManager().PinyinStudyTask = ro.PinyinStudyTask;
            getStudentInfoManager().UserList = ro.UserList;
            getStudentInfoManager().AbilityStatisticsTimeStamp = null;
            getStudentInfoManager().CharacterStatisticsTimeStamp = null;
            getStudentInfoManager().IsLogin = true;
			// This must follow the Student assignment, because the code is written onto that
			// Student object.
			getStudentInfoManager().Student.Yhmcode = ro.Yhmcode;



            
            // Param, Apple, Alipay and Weixin are copied in that order, so a key found in more
            // than one keeps the value from the later dictionary.
            Dictionary<string, string> gp = ro.Param;
			foreach (KeyValuePair<string, string> keyValue in gp)
			{
				GlobalParameterDict.setValue(keyValue.Key, keyValue.Value);
			}

            Dictionary<string, string> apple = ro.Apple;
            foreach (KeyValuePair<string, string> keyValue in apple)
            {
                GlobalParameterDict.setValue(keyValue.Key, keyValue.Value);
            }

            Dictionary<string, string> alipay = ro.Alipay;
            foreach (KeyValuePair<string, string> keyValue in alipay)
            {
                GlobalParameterDict.setValue(keyValue.Key, keyValue.Value);
            }
            Dictionary<string, string> weixin = ro.Weixin;
            foreach (KeyValuePair<string, string> keyValue in weixin)
            {
                GlobalParameterDict.setValue(keyValue.Key, keyValue.Value);
            }
			getDBManager().InsertLoginLog(getStudentInfoManager().Student);
            // A VIP student with no mobile number gets the save-mobile window, attached under the
            // main camera.
            if (getStudentInfoManager().IsVIP)
            {
                Student stu = getStudentInfoManager().Student;
                if (stu.Mobile == null || stu.Mobile.Equals(string.Empty))
                {
                    GameObject tmp = (GameObject)Instantiate(Resources.Load("Prefabs/Windows/SaveMobileWindow"));
                    GameObject root = GameObject.FindGameObjectWithTag("MainCamera");
                    Util.initGameObjectTransform(tmp, root);
                    // The new window's depth is raised by the highest depth under the root, so it
                    // draws on top of what is already shown.
                    Util.AddDepth(tmp, Util.MaxDepth(root));
                }
            }
            if (target != null)
            {
                target.SendMessage(callbackMethod, SendMessageOptions.DontRequireReceiver);
            }
            getMissionManager().UpdateMission(MissionManager.Type.character, "");        
			getStudentInfoManager().GetDayStars();
            // Windows waiting on login are closed first, then this window.
            CloseAfterPay();
            Close();


        }
		else
		{
			ShowError(message.Message);
		}
	}
    /// <summary>
    /// 登录成功让付款式关闭，在支付宝控制层
    /// </summary>
    void CloseAfterPay()
    {
        // Every object tagged CloseAfterPay is asked to run Close; objects without that method are
        // skipped.
        GameObject[] ob = GameObject.FindGameObjectsWithTag("CloseAfterPay");
        foreach (GameObject tmp in ob)
        {
            tmp.SendMessage("Close", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Only the length is checked: any 11-character string passes, and 10 or 12 characters fail.
    /// </summary>
    bool CheckPhoneIsAble(string input)
    {
        if (input.Length != 11)
            return false;
        return true;
    }

	void Update () 
	{
		
	}
}
