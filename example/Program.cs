// The start: does the host's part (what Unity and the first screen's scene would do), nothing more.
using UnityEngine;

class Program
{
	static void Main()
	{
		using GameServer server = GameServer.Start();
		// This is set before anything posts, since DataRequestBase reads GLOBAL_LOGINSERVERIP each
		// time it builds a login URL.
		GlobalStaticParameter.GLOBAL_LOGINSERVERIP = server.Address;

		GameObject camera = Scene.Open();

		LoginWindowContral login = Scene.LoginWindow(camera);
		EngineHost.Frame();

		// getGameObjectValue, unlike the NoCheck lookup, has the GlobalInit object build the
		// object when the pool has none.
		StudentInfoManager info = GlobalParameterDict.getGameObjectValue(GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO).GetComponent<StudentInfoManager>();
		login.AutoRegister();
		// The wait stops on either the login flag or a shown error tip, so an error also ends it.
		EngineHost.RunUntil(() => info.IsLogin || login.errorTipLabel.text != "");
		System.Console.WriteLine("Registered account: " + login.sidLabel.text + " / password " + login.passwordLabel.text);

		// The credentials printed above are copied into the inputs that Scene wired into the
		// FormBase.
		login.sid.value = login.sidLabel.text;
		login.password.value = login.passwordLabel.text;
		login.Login();
		// A null window counts as logged in and a non-empty error tip as failure; the message
		// below repeats this test.
		EngineHost.RunUntil(() => login == null || login.errorTipLabel.text != "");
		System.Console.WriteLine(login == null
			? "Logged in: " + info.Student.Sid + ", VIP " + info.IsVIPWithOutLog + ", API server " + GlobalParameterDict.getValue(GlobalStaticParameter.GLOBAL_APIURL)
			: "Login failed: " + login.errorTipLabel.text);

		System.Console.WriteLine("Global objects created at start-up:");
		foreach (string key in new string[] { GlobalStaticParameter.GLOBAL_GAMEOBJECT_MOREPRODUCTS, GlobalStaticParameter.GLOBAL_GAMEOBJECT_AUDIOSOURCE,
			GlobalStaticParameter.GLOBAL_GAMEOBJECT_SCENES, GlobalStaticParameter.GLOBAL_GAMEOBJECT_DBMANAGER, GlobalStaticParameter.GLOBAL_GAMEOBJECT_ASSETBUNDLE,
			GlobalStaticParameter.GLOBAL_GAMEOBJECT_MESSAGE, GlobalStaticParameter.GLOBAL_GAMEOBJECT_MISSION, GlobalStaticParameter.GLOBAL_GAMEOBJECT_STATISTICSMANAGER,
			GlobalStaticParameter.GLOBAL_GAMEOBJECT_JAVADATA, GlobalStaticParameter.GLOBAL_GAMEOBJECT_TIMECENTER, GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO,
			GlobalStaticParameter.GLOBAL_GAMEOBJECT_LOADING, GlobalStaticParameter.GLOBAL_GAMEOBJECT_ADVERTISEMENT })
		{
			// NoCheck never asks GlobalInit to create anything, so the list shows only what
			// exists; a missing object prints a dash.
			GameObject go = GlobalParameterDict.getGameObjectValueNoCheck(key);
			System.Console.WriteLine("  " + key + ": " + (go == null ? "-" : go.name));
		}
	}
}
