/*
 * Reaches the running Android activity through UnityPlayer.currentActivity and calls its
 * installApk with a file path.
 */
using UnityEngine;

//Android端接口
public static class ExternalInterfaceUtil {

	internal static AndroidJavaObject Activity(){
		return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
	}

	public static void InstallApk(string path){
		Activity().Call("installApk", path);
	}
}
