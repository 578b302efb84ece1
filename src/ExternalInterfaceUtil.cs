using UnityEngine;

//Android端接口
public static class ExternalInterfaceUtil {

	public static void InstallApk(string path){
		AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("installApk", path);
	}
}
