// Each test starts a fresh scene as the game's first screen holds it (main camera, GlobalInit), with one game server stand-in for all.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A scene object that a window calls back by name.
public class Receiver : MonoBehaviour
{
	public int calls;
	public object last;
	void Done(object value) { calls++; last = value; }
	void ShowReadAfterRead(string readId) { Done(readId); }
}

public abstract class GameTest
{
	public static readonly GameServer Server = StartServer();
	protected GameObject camera;

	static GameServer StartServer()
	{
		System.Environment.SetEnvironmentVariable("UNITY_DATA_ROOT", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid()));
		return GameServer.Start("YHM2026");
	}

	protected GameTest()
	{
		EngineHost.Reset();
		GlobalStaticParameter.GLOBAL_LOGINSERVERIP = Server.Address;
		GlobalStaticParameter.GLOBAL_CHANNELS = "Android";
		System.Environment.SetEnvironmentVariable("MICROPHONE_WAV", null);
		camera = new GameObject("Main Camera");
		camera.tag = GlobalStaticParameter.GLOBAL_TAG_MAINCAMERA;
		GameObject init = new GameObject("GlobalInit");
		init.tag = GlobalStaticParameter.GLOBAL_TAG_GLOBALINIT;
		init.AddComponent<InitGlobalGameObject>();
	}

	protected static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	protected static T Global<T>(string key) where T : Component
	{
		return GlobalParameterDict.getGameObjectValue(key).GetComponent<T>();
	}

	protected static StudentInfoManager Info { get { return Global<StudentInfoManager>(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO); } }

	protected static void Run(System.Func<bool> done)
	{
		Assert.True(EngineHost.RunUntil(done), "timed out");
	}

	protected static string Toast()
	{
		StringMessageContral[] toasts = Object.FindObjectsOfType<StringMessageContral>();
		return toasts.Length == 0 ? null : toasts[toasts.Length - 1].content.text;
	}

	// The login window as the scene holds it.
	protected LoginWindowContral LoginWindow()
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

	// Quick registration through the login window: the new account, logged in.
	protected Student Register()
	{
		LoginWindowContral login = LoginWindow();
		login.AutoRegister();
		Run(() => Info.IsLogin);
		Object.DestroyImmediate(login.gameObject);
		return Info.Student;
	}

	protected Student Login(Student student)
	{
		LoginWindowContral login = LoginWindow();
		login.sid.value = student.Sid;
		login.password.value = student.Password;
		login.Login();
		Run(() => login == null);
		return Info.Student;
	}
}
