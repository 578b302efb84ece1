/*
 * Lets the logged-in student save a discount code and shows the saved one. SaveYHMCode closes the
 * window for an empty entry and rejects entries over 15 characters. Otherwise it posts the code
 * with the student's sid and the device identifier, and on success the callback writes the
 * returned code onto the student and closes. Update fills the input from the student's stored code
 * while the input is empty and switches from the input panel to the display panel.
 */
using UnityEngine;
using System.Collections;

public class YHMCodeContral : WindowBase
{
    public DataRequestBase dataRequestAPIImp;
    public UILabel errorTipLabel;
    public UIInput yhmcode;
    public GameObject inputObject;
    public GameObject displayObject;
    public UILabel displayObjectCode;
    /// <summary>
    /// 保存优惠码
    /// </summary>
    public void SaveYHMCode(UIInput yhm, UILabel errorTipLabel)
    {
        string yhmString = yhm.value;
        if (yhmString == null || yhmString.Equals(string.Empty))
        {
            getMessageCenter().ShowMessageError(2f, "您的优惠码未设置，您可以在屏幕右上角设置。");
            Close();
            return;
        }
        else if (yhmString.Length > 15)
        {
            errorTipLabel.text = "提示：优惠码长度不能超过15个字符。";
            return;
        }

        Student student = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO).GetComponent<StudentInfoManager>().Student;
        string sid = student.Sid;
        // The passed label is kept so SaveYHMCodeCallBack writes its errors to the same one.
        this.errorTipLabel = errorTipLabel;
        this.errorTipLabel.text = string.Empty;
        Hashtable p = new Hashtable();
        p.Add("method", "saveYHMCode");
        p.Add("callBack", "SaveYHMCodeCallBack");
        p.Add("sid", sid);
        p.Add("yhmcode", yhmString);
        p.Add("mid",SystemInfo.deviceUniqueIdentifier);
        dataRequestAPIImp.PostToServer<YHMCode>(gameObject, p, DataRequestBase.ServerType.Login, true);

    }
    public void SaveYHMCodeCallBack(Hashtable ret)
    {
        ServerMessage message = ret["message"] as ServerMessage;

        if (message.Code.Equals("1"))
        {
            YHMCode yhmo = ret["info"] as YHMCode;
            Student student = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO).GetComponent<StudentInfoManager>().Student;
            student.Yhmcode = yhmo.Yhmcode;

            errorTipLabel.text = string.Empty;
            getMessageCenter().ShowMessageError(2F, message.Message);
            Close();
        }
        else
        {
            errorTipLabel.text = message.Message;
        }
    }
    /// <summary>
    /// Once the stored code has been copied into the input, the input is no longer empty, so this
    /// branch stops running on later frames.
    /// </summary>
    public void Update()
    {
        string yhmString = yhmcode.value;
        if (yhmString == null || yhmString.Equals(string.Empty))
        {
            Student student = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO).GetComponent<StudentInfoManager>().Student;
            if (student != null && student.Yhmcode != null)
            {
                string yhmCodeString = student.Yhmcode;
                yhmcode.value = yhmCodeString;
                inputObject.SetActive(false);
                displayObject.SetActive(true);
                displayObjectCode.text = yhmCodeString;
            }
        }
    }
}
