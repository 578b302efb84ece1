/*
 * Tests the Android and iOS pay windows after a login, each built on a bare object with named
 * children. The Android side is checked through EngineHost.AndroidCalls, the recorded calls to the
 * Android side; the App Store side through a log read from a native function; web pay through
 * EngineHost.OpenedUrls. Requests run asynchronously, so each check waits with Run until the call,
 * log entry or tip appears.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

public class PayTests : GameTest
{
	/// <summary>
	/// "__Internal" binds the function from the running process; it returns a pointer to a UTF-8
	/// string holding the whole log, so tests note its length before a call and read only what
	/// follows.
	/// </summary>
	[DllImport("__Internal")]
	static extern System.IntPtr _storeKitLog();

	static string StoreKitLog() { return Marshal.PtrToStringUTF8(_storeKitLog()); }

	/// <summary>
	/// Matches the method name followed by "(", and returns the first such call or null when none
	/// was recorded.
	/// </summary>
	static string AndroidCall(string method) { return EngineHost.AndroidCalls.Find(c => c.Contains(method + "(")); }

	// The Android pay window, built after login as the scene opens it.
	PayContral AndroidPayWindow()
	{
		GameObject go = new GameObject("AndroidPay");
		PayContral pay = go.AddComponent<PayContral>();
		pay.m_android_yhzfck = Child<Transform>(go, "Box").gameObject;
		pay.tipsLabel = Child<UILabel>(go, "Tips");
		pay.yhm = Child<UIInput>(go, "Yhm");
		return pay;
	}

	IOSPayContral IOSPayWindow()
	{
		GameObject go = new GameObject("IOSPay");
		IOSPayContral pay = go.AddComponent<IOSPayContral>();
		pay.yhm = Child<UIInput>(go, "Yhm");
		pay.m_yhzfck = Child<Transform>(go, "Box").gameObject;
		pay.tipsLabel = Child<UILabel>(go, "Tips");
		pay.tipsLabelForZjzf = Child<UILabel>(go, "TipsZjzf");
		pay.overLoad = Child<Transform>(go, "OverLoad").gameObject;
		return pay;
	}

	[Fact]
	public void AndroidPayHandsTheOrderToThePaymentSide()
	{
		// Register leaves the account logged in; Login then logs it in again through a window and
		// returns the reloaded student.
		Student student = Login(Register());
		PayContral pay = AndroidPayWindow();
		pay.AndroidPayShow();
		Assert.True(pay.m_android_yhzfck.activeSelf);
		pay.alipay();
		Run(() => AndroidCall("alipayPay") != null);
		Assert.Contains(student.Sid, AndroidCall("alipayPay"));
		Assert.Equal("正在请求支付......", Toast());
		pay.weixinpay();
		Run(() => AndroidCall("weixinPay") != null);
		string order = AndroidCall("weixinPay");
		// From the opening parenthesis on, the order's parts are joined by "~~~~~"; eight parts
		// means seven separators.
		Assert.Equal(8, order.Substring(order.IndexOf('(')).Split("~~~~~").Length);
		pay.AndroidPayClose();
		Assert.False(pay.m_android_yhzfck.activeSelf);
	}

	[Fact]
	public void AndroidPayFailures()
	{
		Login(Register());
		// With this student Text of "7" the WeChat pay request comes back with the duration-error
		// tip; the test waits for any tip text and then checks which one.
		Info.Student.Text = "7";
		PayContral pay = AndroidPayWindow();
		pay.weixinpay();
		Run(() => pay.tipsLabel.text != "");
		Assert.Equal("购买时长有误", pay.tipsLabel.text);

		// Pointing the Alipay URL at port 1 makes the request fail, so the tip shows the network
		// error and nothing is handed to the Android side.
		GlobalParameterDict.setValue("alipayPostURLForV41", "http://127.0.0.1:1/pay");
		pay = AndroidPayWindow();
		pay.alipay();
		Run(() => pay.tipsLabel.text != "");
		Assert.Equal("信息：网络异常，请稍后再试。", pay.tipsLabel.text);
		Assert.Null(AndroidCall("alipayPay"));
	}

	[Fact]
	public void IOSPayAsksTheAppStore()
	{
		// The iOS channel is set before the login so that the login and the pay window run as on
		// iOS.
		GlobalStaticParameter.GLOBAL_CHANNELS = "IOS-15";
		Student student = Login(Register());
		IOSPayContral pay = IOSPayWindow();
		pay.IOSPayShow();
		Assert.True(pay.m_yhzfck.activeSelf);
		int before = StoreKitLog().Length;

		pay.applepay();
		Run(() => StoreKitLog().Length > before);
		string request = StoreKitLog().Substring(before);
		Assert.Contains((string)GlobalParameterDict.getValue("applePriceProductIdFor12"), request);
		Assert.Contains("sid=" + student.Sid, request);
		// Without a coupon the App Store request uses the 12 product id and carries yhm=false.
		Assert.Contains("yhm=false", request);

		pay.yhm.value = "NOPE";
		pay.YHMForApplepay();
		// An unknown coupon is rejected with a tip and sends nothing to the App Store; the length
		// is read again after it.
		Run(() => pay.tipsLabel.text == "提示：验证码不存在，请确认后再重试。");
		before = StoreKitLog().Length;
		pay.yhm.value = "YHM2026";
		pay.YHMForApplepay();
		Run(() => StoreKitLog().Length > before);
		Assert.Contains((string)GlobalParameterDict.getValue("applePriceYHMProductId"), StoreKitLog().Substring(before));

		pay.webPay();
		// The web pay key is the DES encryption, under the global key and IV, of the URL-encoded
		// sid; the URL must begin with the page, this key and the sid.
		string key = Util.encryptDES(GlobalStaticParameter.GLOBAL_KEY, GlobalStaticParameter.GLOBAL_IV, Util.UrlEncode(student.Sid));
		Assert.StartsWith(GlobalParameterDict.getValue("webPayUrl") + "?key=" + key + "&sid=" + student.Sid, EngineHost.OpenedUrls[0]);
		pay.webPayYHM();
		Assert.StartsWith((string)GlobalParameterDict.getValue("webPayYHMUrl"), EngineHost.OpenedUrls[1]);

		// IOSPay shares the window's overlay and labels, so its callback message lands in
		// tipsLabelForZjzf and hides the overlay.
		IOSPay store = pay.gameObject.AddComponent<IOSPay>();
		store.overload = pay.overLoad;
		store.tipsLabel = pay.tipsLabel;
		store.tipsLabelForZjzf = pay.tipsLabelForZjzf;
		store.iosCallback("支付未完成");
		Assert.Equal("支付未完成", pay.tipsLabelForZjzf.text);
		Assert.False(pay.overLoad.activeSelf);
		// Closing hides the box and clears tipsLabel.
		pay.IOSPayClose();
		Assert.False(pay.m_yhzfck.activeSelf);
		Assert.Equal("", pay.tipsLabel.text);
	}
}
