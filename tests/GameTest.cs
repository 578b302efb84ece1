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
		camera = Scene.Open();
	}

	protected static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Scene.Child<T>(parent, name);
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

	protected LoginWindowContral LoginWindow()
	{
		return Scene.LoginWindow(camera);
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
