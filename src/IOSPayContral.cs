/*
 * Starts App Store purchases along two paths: YHMForApplepay for a code typed into yhm, and
 * applepay for the plan held in student.Text. Each path posts a WWWForm to a server to register an
 * order and parses the JSON reply into ResultObject. On success it hands the product id, order
 * info, sid, a verify URL and a yhmflag string to IOSPay. The coroutines share httpRequest:
 * postDataForApplepay sets it, and the caller reads it after yielding on that coroutine. webPay
 * and webPayYHM skip the store and open a web page keyed by the DES-encrypted sid.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System;

public class IOSPayContral : GlobalBase {

    public UIInput yhm;

    public GameObject m_yhzfck;

    public UILabel tipsLabel;//优惠码支付
    public UILabel tipsLabelForZjzf;//自己自充

    public GameObject overLoad;

    /// <summary>
    /// Reply shape that LitJson's JsonMapper fills by property name; both order paths go on only
    /// when result is 1, and the code path gives result 2 its own message.
    /// </summary>
    public class ResultObject {

        public int result { get; set; }

        /// <summary>
        /// 优惠码
        /// </summary>
        public string yhmcode { get; set; }
        /// <summary>
        /// 订单号
        /// </summary>
        public string orderInfo { get; set; }

    }

    /// <summary>
    /// Holds only the latest request; postDataForApplepay replaces it on each call.
    /// </summary>
    private WWW httpRequest;

    /// <summary>
    /// These settings are read from GlobalParameterDict once, when the component is constructed,
    /// and cast to string, so later changes to the dictionary are not seen by this instance.
    /// </summary>
    private string isProduct = (string)GlobalParameterDict.getValue("appleIsProduct");
    private string postUrl = (string)GlobalParameterDict.getValue("applePostURLForV41");
    private string postUrlForYHM = (string)GlobalParameterDict.getValue("applePostURLForYHM");
    private string verifyUrlFor6 = (string)GlobalParameterDict.getValue("appleVerifyURL6ForV41");
    private string verifyUrlFor12 = (string)GlobalParameterDict.getValue("appleVerifyURL12ForV41");
    private string verifyUrlFor36 = (string)GlobalParameterDict.getValue("appleVerifyURL36ForV41");
    private string priceProductId = (string)GlobalParameterDict.getValue("applePriceProductId");
    private string priceYHMProductId = (string)GlobalParameterDict.getValue("applePriceYHMProductId");
    private string priceProductIdFor6 = (string)GlobalParameterDict.getValue("applePriceProductIdFor6");
    private string priceProductIdFor12 = (string)GlobalParameterDict.getValue("applePriceProductIdFor12");
    private string priceProductIdFor36 = (string)GlobalParameterDict.getValue("applePriceProductIdFor36");

    private string webPayUrl = (string)GlobalParameterDict.getValue("webPayUrl");
    private string webPayYHMUrl = (string)GlobalParameterDict.getValue("webPayYHMUrl");


    //apple自充值js打开
    public void webPay() {
        Student s = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO).GetComponent<StudentInfoManager>().Student;
        // key is the DES encryption, with the global key and IV, of the URL-encoded sid; the URL
        // also carries the plain sid and a time stamp from Util.GetTimeStamp.
        string key = Util.encryptDES(GlobalStaticParameter.GLOBAL_KEY, GlobalStaticParameter.GLOBAL_IV, Util.UrlEncode(s.Sid));
        Application.OpenURL(webPayUrl + "?key=" + key + "&sid=" + s.Sid + "&time=" + Util.GetTimeStamp().ToString());
    }

    /// <summary>
    /// Same as webPay except that it opens webPayYHMUrl.
    /// </summary>
    public void webPayYHM() {
        Student s = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO).GetComponent<StudentInfoManager>().Student;
        string key = Util.encryptDES(GlobalStaticParameter.GLOBAL_KEY, GlobalStaticParameter.GLOBAL_IV, Util.UrlEncode(s.Sid));
        Application.OpenURL(webPayYHMUrl + "?key=" + key + "&sid=" + s.Sid + "&time=" + Util.GetTimeStamp().ToString());
    }



    public void IOSPayShow() {
        Student s = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO).GetComponent<StudentInfoManager>().Student;
        // Prefills the input with the code stored on the student, so reopening the panel shows
        // that code rather than what was last typed.
        yhm.value = s.Yhmcode;
        tipsLabel.text = string.Empty;
        tipsLabelForZjzf.text = string.Empty;
        m_yhzfck.SetActive(true);
    }

    public void IOSPayClose() {
        tipsLabel.text = string.Empty;
        tipsLabelForZjzf.text = string.Empty;
        m_yhzfck.SetActive(false);
        // Also hides overLoad, which the order coroutines leave visible once they hand off to the
        // store.
        overLoad.SetActive(false);
    }

    public void YHMForApplepay() {
        string yhmValue = yhm.value;
        // Null and empty input stop here with a message; any other text, including spaces only, is
        // sent to the server unchanged.
        if (yhmValue == null || yhmValue.Equals(string.Empty)) {
            tipsLabel.text = "错误：请在上面输入框中输入优惠码。";
            return;
        }
        tipsLabel.text = string.Empty;
        StartCoroutine(GetOrderFromServerForApplepayByYHM(yhmValue));

    }

    /// <summary>
    /// 根据优惠码获取订单的号登记到订单号服务器获得订单号。
    /// </summary>
    /// <returns></returns>
    private IEnumerator GetOrderFromServerForApplepayByYHM(string yhmValue) {
        Student student = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO).GetComponent<StudentInfoManager>().Student;
        string key = GlobalStaticParameter.GLOBAL_KEY;
        string iv = GlobalStaticParameter.GLOBAL_IV;

        // Fields sent: product code, version, the system type twice (as platform and clientType),
        // sid, the device id from SystemInfo.deviceUniqueIdentifier and the entered code.
        WWWForm form = new WWWForm();
        form.AddField("pid", GlobalStaticParameter.GLOBAL_PRODUCTCODE);
        form.AddField("version", GlobalStaticParameter.GLOBAL_VERSION);
        form.AddField("platform", Util.getSystemType());
        form.AddField("clientType", Util.getSystemType());
        form.AddField("sid", student.Sid);
        form.AddField("mid", SystemInfo.deviceUniqueIdentifier);
        form.AddField("yhmcode", yhmValue);

        tipsLabel.text = "正在生成订单，请稍后......";
        // overLoad stays on until a failure branch below hides it or IOSPayClose runs.
        overLoad.SetActive(true);
        // When this yield returns the request has finished, so httpRequest refers to this form's
        // request.
        yield return StartCoroutine(postDataForApplepay(postUrlForYHM, form));
        if (httpRequest.error != null) {
            tipsLabel.text = "信息：网络异常，请稍后再试。";
            MonoBehaviour.print(httpRequest.error);
            overLoad.SetActive(false);
            yield break;
        }
        if (httpRequest.isDone) {
            string ret = httpRequest.text;
            // An empty body gets the same network message as a transport error.
            if (ret.Equals(string.Empty)) {
                tipsLabel.text = "信息：网络异常，请稍后再试。";
                overLoad.SetActive(false);
                yield break;
            }
            ResultObject ro = null;
            try {
                ro = JsonMapper.ToObject<ResultObject>(ret);
            } catch (Exception e) {
                overLoad.SetActive(false);
                // A body that JsonMapper cannot map is rethrown as UnityException, which ends this
                // coroutine after overLoad has been hidden.
                throw new UnityException(e.Message);
            }
            if (ro.result == 2) {
                tipsLabel.text = "提示：验证码不存在，请确认后再重试。";
                overLoad.SetActive(false);
                yield break;
            }
            // Both result 1 and a non-empty yhmcode are needed; the purchase then uses
            // priceYHMProductId and passes "true" as yhmflag.
            if (ro.result == 1 && !(ro.yhmcode.Equals(string.Empty))) {
                tipsLabel.text = "正在请求APP Store支付操作，请稍候......";
                yield return StartCoroutine(PayWithOrderNoCallBackForApplepay(priceYHMProductId, ro.orderInfo, "true"));
            } else {
                overLoad.SetActive(false);
                tipsLabel.text = "生成支付订单失败，请稍后重试。";
                yield break;
            }
        }
    }

    /// <summary>
    /// Optional overlay: applepay shows it only when it is assigned, and no method in this class
    /// hides it again.
    /// </summary>
    public GameObject overLoad2;
    /// <summary>
    /// 向苹果公司支付操作服务发起请求。
    /// </summary>
    public void applepay() {
        if (overLoad2 != null) {
            overLoad2.SetActive(true);
        }
        StartCoroutine(GetOrderFromServerForApplepay());
    }

    /// <summary>
    /// 从服务器订单号登记
    /// </summary>
    /// <returns></returns>
    private IEnumerator GetOrderFromServerForApplepay() {
        Student student = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO).GetComponent<StudentInfoManager>().Student;
        string key = GlobalStaticParameter.GLOBAL_KEY;
        string iv = GlobalStaticParameter.GLOBAL_IV;

        WWWForm form = new WWWForm();
        form.AddField("pid", GlobalStaticParameter.GLOBAL_PRODUCTCODE);
        form.AddField("version", GlobalStaticParameter.GLOBAL_VERSION);
        form.AddField("platform", Util.getSystemType());
        form.AddField("clientType", Util.getSystemType());
        form.AddField("mid", SystemInfo.deviceUniqueIdentifier);
        form.AddField("sid", student.Sid);
        // student.Text is sent as y and also picks the product id: "6" and "12" get their own ids,
        // and any other value, empty included, falls back to the 36 id.
        form.AddField("y", student.Text);
        string priceFlag = string.Empty;
        if (student.Text.Equals("6")) {
            priceFlag = priceProductIdFor6;
        } else if (student.Text.Equals("12")) {
            priceFlag = priceProductIdFor12;
        } else {
            priceFlag = priceProductIdFor36;
        }

        // This path writes to tipsLabelForZjzf, while the code path writes to tipsLabel.
        tipsLabelForZjzf.text = "正在生成订单，请稍后......";
        overLoad.SetActive(true);
        yield return StartCoroutine(postDataForApplepay(postUrl, form));
        if (httpRequest.error != null) {
            tipsLabelForZjzf.text = "信息：网络异常，请稍后再试。";
            overLoad.SetActive(false);
            yield break;
        }
        if (httpRequest.isDone) {
            string ret = httpRequest.text;
            if (ret.Equals(string.Empty)) {
                tipsLabelForZjzf.text = "信息：网络异常，请稍后再试。";
                overLoad.SetActive(false);
                yield break;
            }
            ResultObject ro = null;
            try {
                ro = JsonMapper.ToObject<ResultObject>(ret);
            } catch (Exception e) {
                overLoad.SetActive(false);
                throw new UnityException(e.Message);
            }
            // Only result 1 continues, with no check on yhmcode; any other value, 2 included, gets
            // the generic failure message. The purchase uses priceFlag and yhmflag "false".
            if (ro.result == 1) {
                MonoBehaviour.print("---------------");
                MonoBehaviour.print(ro.result);
                MonoBehaviour.print(priceProductId);
                tipsLabelForZjzf.text = "正在请求支付操作，请稍候......";
                yield return StartCoroutine(PayWithOrderNoCallBackForApplepay(priceFlag, ro.orderInfo, "false"));
            } else {
                tipsLabelForZjzf.text = "生成支付订单失败，请稍后重试。";
                overLoad.SetActive(false);
                yield break;
            }
        }
    }

    /// <summary>
    /// Assigns the shared field before yielding so the caller can read error and text after this
    /// coroutine completes.
    /// </summary>
    private IEnumerator postDataForApplepay(string url, WWWForm requestForm) {
        httpRequest = new WWW(url, requestForm);
        yield return httpRequest;
    }

    /// <summary>
    /// Chooses the verify URL by the same student.Text rule as the product id (6, 12, else 36),
    /// starts the native store with IOSPay.Init and requests the purchase; it then yields one
    /// frame, so the caller's yield ends without waiting for the store's result.
    /// </summary>
    private IEnumerator PayWithOrderNoCallBackForApplepay(string identifier, string OrderInfoSn, string yhmflag) {
        string type = Util.getSystemType();
        string sid = getStudentInfoManager().Student.Sid;
        Student student = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO).GetComponent<StudentInfoManager>().Student;
        string vu = string.Empty;
        if (student.Text.Equals("6")) {
            vu = verifyUrlFor6;
        } else if (student.Text.Equals("12")) {
            vu = verifyUrlFor12;
        } else {
            vu = verifyUrlFor36;
        }
        // Init runs again before every purchase made from this class rather than once at start-up.
        IOSPay.Init();
        IOSPay.PurchaseItem(identifier, OrderInfoSn, sid, vu, yhmflag);
        yield return null;
    }
}
