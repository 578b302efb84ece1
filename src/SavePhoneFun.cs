/*
 * Binds a phone number to the logged-in student in a window of its own. GetVerCodeSavePhone checks
 * the number, starts a 60-second countdown on the shared VerCanTime timer and requests a code. Its
 * callback keeps the returned Sid in phonesid, and SavePhone requires the entered number to equal
 * it before posting the phone and code with the student's sid. Both requests use the API server
 * type. The save response always closes the window, showing the server message for 3 seconds on
 * success and 4 on failure.
 */
using UnityEngine;
using System.Collections;

public class SavePhoneFun : WindowBase
{

    public DataRequestBase dataRequestAPIImp;

    /// <summary>
    /// Stored by GetVerCodeSavePhone so its callback can restore the request button and write to
    /// the same error label.
    /// </summary>
    GameObject VerButton;
    GameObject VerCanButton;
    UILabel errorVerTipLabel;
    string phonesid;
    //这四个值在注册、修改密码、保存手机时时使用

    void Start()
    {

    }
 
    /// <summary>
    /// 保存手机号
    /// </summary>
    public void SavePhone(UIInput phone, UIInput ver, 
        GameObject VerButton, GameObject VerCanButton, UILabel errorTipLabel)
    {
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

        // The sid comes from the student info manager registered in GlobalParameterDict, not from
        // the input.
        Student student = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO).GetComponent<StudentInfoManager>().Student;
        string sid = student.Sid;
        Hashtable p = new Hashtable();
        p.Add("method", "SavePhone");
        p.Add("callBack", "SavePhoneCallBack");
        p.Add("sid", sid);
        p.Add("phone", phoneString);
        p.Add("vercode", verString);
        dataRequestAPIImp.PostToServer<string>(gameObject, p, DataRequestBase.ServerType.API, true);
 
    }
    public void SavePhoneCallBack(Hashtable ret)
    {
        ServerMessage message = ret["message"] as ServerMessage;

        if (message.Code.Equals("1"))
        {
            getMessageCenter().ShowMessageError(3f, message.Message);
            Close();
        }
        else
        {
            getMessageCenter().ShowMessageError(4f, message.Message);
            Close();
        }
    }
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
        // The countdown is shorter here than in the login window, which uses 120 seconds.
        VerCanTime.remainTime = 60F;
        this.VerButton = VerButton;
        this.VerCanButton = VerCanButton;
        this.errorVerTipLabel = errorTipLabel;
        this.VerButton.SetActive(false);
        this.VerCanButton.SetActive(true);
        errorVerTipLabel.text = string.Empty;
        Hashtable p = new Hashtable();
        p.Add("method", "getVerCodeForSavePhone");
        p.Add("callBack", "GetVerCodeSavePhoneCallBack");
        p.Add("phone", phoneString);
        dataRequestAPIImp.PostToServer<Vercode>(gameObject, p, DataRequestBase.ServerType.API, true);
    }
    public void GetVerCodeSavePhoneCallBack(Hashtable ret)
    {
        ServerMessage message = ret["message"] as ServerMessage;

        if (message.Code.Equals("1"))
        {
            Vercode vercode = ret["info"] as Vercode;
            phonesid = vercode.Sid;
            // On success the server message also appears in the tip label, while the countdown
            // keeps running.
            errorVerTipLabel.text = message.Message;
        }
        else
        {
            errorVerTipLabel.text = message.Message;
            VerButton.SetActive(true);
            VerCanButton.SetActive(false);
        }
    }
    /// <summary>
    /// Only the length is checked: exactly 11 characters passes.
    /// </summary>
    bool CheckPhoneIsAble(string input)
    {
        if (input.Length != 11)
            return false;
        return true;
    }

    void Update()
    {

    }
}
