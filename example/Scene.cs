// The first screen's scene objects, built in code as the scene holds them (scenes are not written).
using UnityEngine;

public static class Scene
{
	// The main camera, and the GlobalInit object whose Awake starts the global managers; returns the camera.
	public static GameObject Open()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = GlobalStaticParameter.GLOBAL_TAG_MAINCAMERA;
		GameObject init = new GameObject("GlobalInit");
		init.tag = GlobalStaticParameter.GLOBAL_TAG_GLOBALINIT;
		init.AddComponent<InitGlobalGameObject>();
		return camera;
	}

	public static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	// The login window under the camera, with its request, form, inputs and labels wired.
	public static LoginWindowContral LoginWindow(GameObject camera)
	{
		GameObject window = new GameObject("LoginWindow");
		window.transform.parent = camera.transform;
		LoginWindowContral login = window.AddComponent<LoginWindowContral>();
		login.dataRequestAPIImp = window.AddComponent<DataRequestBase>();
		login.formObj = Child<Transform>(window, "Form").gameObject;
		login.registerBackObj = Child<Transform>(window, "RegisterBack").gameObject;
		login.registerObj = Child<Transform>(window, "Register").gameObject;
		login.forgetPWForm = Child<Transform>(window, "ForgetPW").gameObject;
		login.sid = Child<UIInput>(login.formObj, "用户名");
		login.password = Child<UIInput>(login.formObj, "密码");
		login.errorTipLabel = Child<UILabel>(login.formObj, "ErrorTip");
		login.sidLabel = Child<UILabel>(login.registerBackObj, "Sid");
		login.passwordLabel = Child<UILabel>(login.registerBackObj, "Password");
		login.form = window.AddComponent<FormBase>();
		login.form.inputs = new UIInput[] { login.sid, login.password };
		login.form.errorTipLabel = login.errorTipLabel;
		return login;
	}
}
