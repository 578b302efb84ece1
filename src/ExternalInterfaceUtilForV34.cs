/*
 * Passes the order string unchanged to the activity's Java method of the same name, on each call.
 */
using UnityEngine;

//Android端支付接口
public class ExternalInterfaceUtilForV34 {

	public void alipayPay(string orderInfo){
		ExternalInterfaceUtil.Activity().Call("alipayPay", orderInfo);
	}

	public void weixinPay(string orderInfo){
		ExternalInterfaceUtil.Activity().Call("weixinPay", orderInfo);
	}
}
