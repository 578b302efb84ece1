/*
 * Starts an in-app payment through one of two parallel flows, alipay and weixinpay. Each flow
 * posts a form with product, version, platform, device id and student fields to a URL read from
 * GlobalParameterDict. It waits for the response in the shared httpRequest field and parses it as
 * ResultObject. On result 1 it hands the order data to ExternalInterfaceUtilForV34; otherwise
 * tipsLabel shows the server's orderInfo text or a network message. AndroidPayShow and
 * AndroidPayClose only toggle a window.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System;

public class PayContral : GlobalBase{
	//用户邀请码
	public UIInput yhm;
	//关闭用户验证窗口
	public GameObject m_android_yhzfck;
	//提示文本
	public UILabel tipsLabel;
	/// <summary>
	/// Both flows write this field and read it after their post finishes, so only one payment
	/// request should be in flight at a time.
	/// </summary>
	private WWW httpRequest;
	//支付URL，接收支付宝支付的POST数据
	private string postUrl = (string)GlobalParameterDict.getValue("alipayPostURLForV41");
	//微信POST的URL
	private string weixinPostUrl = (string)GlobalParameterDict.getValue("weixinPostURLForV41");

	/// <summary>
	/// 安卓版本支付时显示
	/// </summary>
	public void AndroidPayShow(){
		m_android_yhzfck.SetActive (true);
	}
	/// <summary>
	/// 安卓版本支付时取消
	/// </summary>
	public  void AndroidPayClose(){
		m_android_yhzfck.SetActive (false);
	}


	/// <summary>
	/// 支付宝支付.
	/// </summary>
	public void alipay(){
		//与服务器交互获取orderInfo
		StartCoroutine(GetOrderFromServerForAlipay());
	}
	/// <summary>
	/// 支付宝支付.
	/// </summary>
	private IEnumerator GetOrderFromServerForAlipay(){
		Student student = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO).GetComponent<StudentInfoManager>().Student;
		string key = GlobalStaticParameter.GLOBAL_KEY;
		string iv = GlobalStaticParameter.GLOBAL_IV;
		WWWForm form = new WWWForm();
		//pid
		form.AddField("pid",GlobalStaticParameter.GLOBAL_PRODUCTCODE);
		//版本号
		form.AddField("version",GlobalStaticParameter.GLOBAL_VERSION);
		//应用平台IOS IPAD Android
		form.AddField("platform",Util.getSystemType());
		//客户端的类型，如果是安卓则返回orderInfo,否则返回sigh
		form.AddField("clientType",Util.getSystemType());
		//学生ID
		form.AddField("sid",student.Sid);
		//手机的mimi值
		form.AddField("mid",SystemInfo.deviceUniqueIdentifier);
		//学生对应标签值
		form.AddField("y",student.Text);
		// The nested coroutine finishes before httpRequest is checked. An error is handled before
		// isDone is looked at.
		yield return StartCoroutine( postDataForAlipay(postUrl,form) );
		if(httpRequest.error != null){
			tipsLabel.text = "信息：网络异常，请稍后再试。";
			yield break;
		}else if(httpRequest.isDone){
			string ret = httpRequest.text;
			// An empty body is treated the same as a network failure.
			if(ret.Equals(string.Empty)){
				tipsLabel.text = "信息：网络异常，请稍后再试。";
				yield break;
			}
			ResultObject ro = null;
			try{
				ro = JsonMapper.ToObject<ResultObject>(ret);
			}catch (Exception e){
				// A body that does not map to ResultObject ends the coroutine with an exception,
				// and tipsLabel is not updated.
				throw new UnityException(e.Message);
			}
			if(ro.result == 1){
				//显示提示
				getMessageCenter().ShowMessageError(3f, "正在请求支付......");
				//请求服务器，返回订单号
				yield return StartCoroutine(PayWithOrderNoCallBackForAlipay(ro.orderInfo));
			}else{
				tipsLabel.text = ro.orderInfo;
				yield break;
			}
		}else{
			yield break;
		}
	}
	/// <summary>
	/// 支付
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="url">URL.</param>
	/// <param name="requestForm">Request form.</param>
	private IEnumerator postDataForAlipay(string url,WWWForm requestForm){
		httpRequest = new WWW(url,requestForm);
		yield return httpRequest;
	}
	//使用支付宝支付
	private IEnumerator PayWithOrderNoCallBackForAlipay(string OrderInfo){
		string type = Util.getSystemType();
		string sid = getStudentInfoManager().Student.Sid;
		ExternalInterfaceUtilForV34 alipayObject = new ExternalInterfaceUtilForV34();
		// The order string from the server is passed through unchanged.
		alipayObject.alipayPay(OrderInfo);
		yield return null;
	}
	/// <summary>
	/// 微信支付
	/// </summary>
	public void weixinpay(){
		//与服务器交互获取orderInfo
		StartCoroutine(GetOrderFromServerForWeixinpay());		
	}
	/// <summary>
	/// 微信支付发回给服务器数据
	/// </summary>
	private IEnumerator GetOrderFromServerForWeixinpay(){
		Student student = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO).GetComponent<StudentInfoManager>().Student;
		string key = GlobalStaticParameter.GLOBAL_KEY;
		string iv = GlobalStaticParameter.GLOBAL_IV;
		WWWForm form = new WWWForm();
		//pid
		form.AddField("pid",GlobalStaticParameter.GLOBAL_PRODUCTCODE);
		//版本号
		form.AddField("version",GlobalStaticParameter.GLOBAL_VERSION);
		//应用平台IOS IPAD Android
		form.AddField("platform",Util.getSystemType());
		//客户端的类型，如果是安卓则返回orderInfo,否则返回sigh
		form.AddField("clientType",Util.getSystemType());
		//手机的mimi值
		form.AddField("mid",SystemInfo.deviceUniqueIdentifier);
		//学生ID
		form.AddField("sid",student.Sid);
		//学生对应标签值
		form.AddField("y",student.Text);
		yield return StartCoroutine(postDataForPay(weixinPostUrl,form)) ;
		if(httpRequest.error != null){
			tipsLabel.text = "信息：网络异常，请稍后再试。";
			yield break;
		}else if(httpRequest.isDone){
			string ret = httpRequest.text;
			if(ret.Equals(string.Empty)){
				tipsLabel.text = "信息：网络异常，请稍后再试。";
				yield break;
			}
			ResultObject ro = null;
			try{
				ro = JsonMapper.ToObject<ResultObject>(ret);
			}catch (Exception e){
				throw new UnityException(e.Message);
			}
			if(ro.result == 1){
				//显示提示
				getMessageCenter().ShowMessageError(3f, "正在请求支付......");
				//请求服务器，返回订单号
				string oi = ro.orderInfoForWeixinObj.appid + "~~~~~" 
						   +ro.orderInfoForWeixinObj.extdata + "~~~~~" 
						   +ro.orderInfoForWeixinObj.package + "~~~~~" 
						   +ro.orderInfoForWeixinObj.partnerid + "~~~~~"
					       +ro.orderInfoForWeixinObj.prepayid + "~~~~~"
					       +ro.orderInfoForWeixinObj.noncestr + "~~~~~"
						   +ro.orderInfoForWeixinObj.timestamp + "~~~~~"
						   +ro.orderInfoForWeixinObj.sign;
				// The weixin fields are joined with five tildes between them, in this order:
				// appid, extdata, package, partnerid, prepayid, noncestr, timestamp, sign. That
				// gives eight fields and seven separators.
				yield return StartCoroutine(PayWithOrderNoCallBackForWeixinpay(oi));
			}else{
				tipsLabel.text = ro.orderInfo;
				yield break;
			}
		}else{
			yield break;
		}
	}
	/// <summary>
	/// 使用微信支付
	/// </summary>
	/// <returns>The with order no call back for weixinpay.</returns>
	/// <param name="OrderInfo">Order info.</param>
	private IEnumerator PayWithOrderNoCallBackForWeixinpay(string OrderInfo){
		string type = Util.getSystemType();
		string sid = getStudentInfoManager().Student.Sid;
		ExternalInterfaceUtilForV34 payObject = new ExternalInterfaceUtilForV34();
		payObject.weixinPay(OrderInfo);
		yield return null;
	}
	/// <summary>
	/// 支付
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="url">URL.</param>
	/// <param name="requestForm">Request form.</param>
	private IEnumerator postDataForPay(string url,WWWForm requestForm){
		// Same as postDataForAlipay: the request is stored in the shared field.
		httpRequest = new WWW(url,requestForm);
		yield return httpRequest;
	}
	/// <summary>
	/// 服务器返回的结果
	/// </summary>
	public class ResultObject {
		/// <summary>
		/// Only 1 leads on to payment; any other value makes the caller show orderInfo as the
		/// message.
		/// </summary>
		public int result {get;set;}
		public int yhmcode {get;set;}
		public string orderInfo {get;set;}
		//微信支付信息
		public OrderInfoForWeixin orderInfoForWeixinObj {get;set;}
	}
	/// <summary>
	/// 微信支付数据封装
	/// </summary>
	public class OrderInfoForWeixin {
		/// <summary>
		/// JsonMapper fills these strings from the response, and the weixin flow concatenates them
		/// in a fixed order.
		/// </summary>
		public string appid {get;set;}
		public string extdata {get;set;}
		public string package {get;set;}
		public string partnerid {get;set;}
		public string prepayid {get;set;}
		public string noncestr {get;set;}
		public string timestamp {get;set;}
		public string sign {get;set;}
	}
}
