/*
 * Forwards Init and PurchaseItem to IOSPayKit, and as a component takes string messages through
 * iosCallback, which writes each message into both tip labels.
 */
using UnityEngine;

public class IOSPay : GlobalBase {

    public GameObject overload;
    public UILabel tipsLabel;
    public UILabel tipsLabelForZjzf;

    public string isSH = "NO";

    /// <summary>
    /// 程序启动后，调用Init()函数，检测iPhone是否允许付款。
    /// </summary>
	public static void Init() {
        IOSPayKit.Init();
    }

    public static bool PurchaseItem(string identifier,string OrderInfo,string sid,string verifyUrl,string yhmflag) {
        return IOSPayKit.PurchaseItem(identifier,OrderInfo,sid,verifyUrl,yhmflag);
    }

    public void iosCallback(string msg) {
        // Only the exact string "YES" in isSH shows overload; any other value, including a
        // different letter case, hides it.
        if (isSH.Equals("YES")) {
            overload.SetActive(true);
        } else {
            overload.SetActive(false);
        }
        tipsLabel.text = msg;
        tipsLabelForZjzf.text = msg;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
