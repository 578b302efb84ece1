/*
 * Declares native functions linked into the iOS build through DllImport("__Internal") and wraps
 * them as static methods. Init calls _startup and then _iniStore. PurchaseItem first asks
 * CanProcessPayments; when that is false it shows a native warning box and returns false without
 * calling _purchaseItem.
 */
using System.Runtime.InteropServices;

/// <summary>
/// IOS支付类（C#封装包括iPhone和iPad）。
/// </summary>
public class IOSPayKit {

    /// <summary>
    /// __Internal looks these symbols up in the app's own binary, so they resolve only in an iOS
    /// player build and not in the editor.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _startup();

    [DllImport("__Internal")]
    private static extern void _iniStore();

    [DllImport("__Internal")]
    private static extern bool _canProcessPayments();

    [DllImport("__Internal")]
    private static extern bool _isProcessPayments();

    [DllImport("__Internal")]
    private static extern void _purchaseItem(string identifier, string orderSn, string sid, string veriyUrl, string yhmflag);

    [DllImport("__Internal")]
    private static extern bool _restorePayment();

    [DllImport("__Internal")]
    private static extern void _showWarningBox(string strTitle, string strText);

    /// <summary>
    /// 程序启动后，调用Init()函数，检测iPhone是否允许付款。常规步骤：
    /// </summary>
    public static void Init() {
        _startup();
        _iniStore();
    }
    /// <summary>
    /// 是否允许付款。
    /// </summary>
    public static bool CanProcessPayments() {
        return _canProcessPayments();
    }
    /// <summary>
    /// 是否已经开始支付，仅可用于在链接过程中监控。
    /// </summary>
    public static bool IsProcessPayments() {
        return _isProcessPayments();
    }
    /// <summary>
    /// 程序内购买。按钮回调函数的实现里，调用PurchaseItem函数，向由identifier描述的商品发出购买请求。
    /// </summary>
    public static bool PurchaseItem(string identifier, string orderSn, string sid, string veriyUrl, string yhmflag) {
        // A true result only means the request went to native code; the outcome of the payment is
        // not reported through this return value.
        if (!CanProcessPayments()) {
            ShowWarningBox("警告", "APP Store正在处理中，请稍后......");
            return false;
        }
        _purchaseItem(identifier, orderSn, sid, veriyUrl, yhmflag);
        return true;
    }
    /// <summary>
    /// 恢复购买。
    /// </summary>
    public static bool RestorePayment() {
        return _restorePayment();
    }

    /// <summary>
    /// 显示出错提示。
    /// </summary>
    public static void ShowWarningBox(string title, string text) {
        _showWarningBox(title, text);
    }

}
