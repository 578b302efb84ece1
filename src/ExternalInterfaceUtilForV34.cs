using UnityEngine;

//Android端支付接口
public class ExternalInterfaceUtilForV34 {

	AndroidJavaObject Activity(){
		return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
	}

	public void alipayPay(string orderInfo){
		Activity().Call("alipayPay", orderInfo);
	}

	public void weixinPay(string orderInfo){
		Activity().Call("weixinPay", orderInfo);
	}
}
