/*
 * Tests scene-level behaviour: the global objects GlobalInit creates, scene changes by timer or
 * Escape, the main screen's windows, popups opened by ShowObject, confirm dialogs, the loading
 * overlay, a download that ends in an install call, shared mute switches, toasts, tips and help
 * text, and objects hidden by VIP, review or platform state. Time and input come from EngineHost
 * (Frame, RunFor, PressKey), and windows are loaded from prefabs under Prefabs/Windows/ in
 * Resources. One asserts there is exactly one object of a type and returns it.
 */
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
	/// <summary>
	/// Thirteen keys, each of which must map to an object once the test's constructor has opened
	/// the scene.
	/// </summary>
	static readonly string[] GlobalKeys = { GlobalStaticParameter.GLOBAL_GAMEOBJECT_MOREPRODUCTS, GlobalStaticParameter.GLOBAL_GAMEOBJECT_AUDIOSOURCE,
		GlobalStaticParameter.GLOBAL_GAMEOBJECT_SCENES, GlobalStaticParameter.GLOBAL_GAMEOBJECT_DBMANAGER, GlobalStaticParameter.GLOBAL_GAMEOBJECT_ASSETBUNDLE,
		GlobalStaticParameter.GLOBAL_GAMEOBJECT_MESSAGE, GlobalStaticParameter.GLOBAL_GAMEOBJECT_MISSION, GlobalStaticParameter.GLOBAL_GAMEOBJECT_STATISTICSMANAGER,
		GlobalStaticParameter.GLOBAL_GAMEOBJECT_JAVADATA, GlobalStaticParameter.GLOBAL_GAMEOBJECT_TIMECENTER, GlobalStaticParameter.GLOBAL_GAMEOBJECT_STUDENTINFO,
		GlobalStaticParameter.GLOBAL_GAMEOBJECT_LOADING, GlobalStaticParameter.GLOBAL_GAMEOBJECT_ADVERTISEMENT };

	static ShowObject Shows(string prefab)
	{
		ShowObject show = new GameObject("Show " + prefab).AddComponent<ShowObject>();
		show.showPrefab = (GameObject)Resources.Load("Prefabs/Windows/" + prefab);
		return show;
	}

	/// <summary>
	/// Assert.Single fails with none or with several, so One both finds and counts.
	/// </summary>
	static T One<T>() where T : Object
	{
		return Assert.Single(Object.FindObjectsOfType<T>());
	}

	[Fact]
	public void StartUpCreatesEachGlobalObjectOnce()
	{
		foreach (string key in GlobalKeys)
			Assert.NotNull(GlobalParameterDict.getGameObjectValueNoCheck(key));
		One<DBManager>();
		One<LoadingObjContral>();
		GameObject db = GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_DBMANAGER);

		// A second GlobalInit gets one frame: the DB manager object stays the same, no second
		// DBManager appears, and only one tagged GlobalInit is left.
		GameObject second = new GameObject("GlobalInit");
		second.tag = GlobalStaticParameter.GLOBAL_TAG_GLOBALINIT;
		second.AddComponent<InitGlobalGameObject>();
		EngineHost.Frame();
		Assert.Same(db, GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_DBMANAGER));
		One<DBManager>();
		Assert.Single(GameObject.FindGameObjectsWithTag(GlobalStaticParameter.GLOBAL_TAG_GLOBALINIT));

		// After the message object is destroyed, Global goes through getGameObjectValue, which
		// still yields an object with a MessageCenter, and only one exists.
		Object.DestroyImmediate(GlobalParameterDict.getGameObjectValueNoCheck(GlobalStaticParameter.GLOBAL_GAMEOBJECT_MESSAGE));
		Assert.NotNull(Global<MessageCenter>(GlobalStaticParameter.GLOBAL_GAMEOBJECT_MESSAGE));
		One<MessageCenter>();
	}

	[Fact]
	public void SceneChanges()
	{
		ScenesManager manager = Global<ScenesManager>(GlobalStaticParameter.GLOBAL_GAMEOBJECT_SCENES);
		GameObject go = new GameObject("LoadSceneAfter");
		// The object stays inactive until time and sceneName are set, so the component sees them
		// when it starts.
		go.SetActive(false);
		LoadSceneAfter after = go.AddComponent<LoadSceneAfter>();
		after.time = 1f;
		after.sceneName = GlobalStaticParameter.SCENE_READ;
		go.SetActive(true);
		EngineHost.RunFor(0.5f);
		// Half of the one-second delay has passed, so no level has loaded yet.
		Assert.Equal("", Application.loadedLevelName);
		Run(() => manager.nowScenesName == GlobalStaticParameter.SCENE_READ);
		Assert.True(go == null);
		EngineHost.Frame();

		// Escape in the read scene: back to the main scene, which reopens the read list at the book.
		GlobalParameterDict.setValue(GlobalStaticParameter.GLOBAL_NOWREADID, "7");
		LoadSceneByESC esc = new GameObject("Esc").AddComponent<LoadSceneByESC>();
		esc.loadScene = GlobalStaticParameter.SCENE_MAIN;
		EngineHost.PressKey(KeyCode.Escape);
		Run(() => esc == null);
		MainScene();
		// executeMethodAfterLoad going back to null shows the method queued for after the load has
		// run, so the read list is open by now.
		Run(() => manager.nowScenesName == GlobalStaticParameter.SCENE_MAIN && manager.executeMethodAfterLoad == null);
		Assert.Equal("7", One<ReadListWindowContral>().readId);

		// Escape in a card scene: the day list at the current day, its content window under it.
		manager.nowScenesName = GlobalStaticParameter.SCENE_STUDY_CARD;
		GlobalParameterDict.setValue(GlobalStaticParameter.GLOBAL_PARAMER_NOWDAY, new DayContent { DayId = "3" });
		esc = new GameObject("Esc").AddComponent<LoadSceneByESC>();
		esc.loadScene = GlobalStaticParameter.SCENE_MAIN;
		esc.ReturnToMain();
		Run(() => esc == null);
		MainScene();
		Run(() => manager.executeMethodAfterLoad == null);
		DayListWindowContral list = One<DayListWindowContral>();
		Assert.Equal("3", list.dayId);
		Assert.Equal("3", One<DayContentWindowContral>().DayContent.DayId);
		// The content window sits under the day list window, matching what ShowDayContent does on
		// the main screen.
		Assert.Same(list.transform, One<DayContentWindowContral>().transform.parent);

		// From another scene the level is loaded once, directly.
		manager.nowScenesName = GlobalStaticParameter.SCENE_GAME + "Other";
		esc = new GameObject("Esc").AddComponent<LoadSceneByESC>();
		esc.loadScene = GlobalStaticParameter.SCENE_PINYIN_STUDY;
		esc.ReturnToMain();
		Run(() => Application.loadedLevelName == GlobalStaticParameter.SCENE_PINYIN_STUDY);
		// The test counts on a second load removing this object, so its survival over one second
		// shows the level was loaded only once.
		GameObject newSceneObject = new GameObject("InNewScene");
		EngineHost.RunFor(1f);
		Assert.True(newSceneObject != null);
	}

	// The main scene's MainShow with its ShowObjects, as the scene holds it (after a level load, with its camera and GlobalInit).
	static MainShow MainScene(bool open = true)
	{
		// False keeps the scene the test's constructor opened; both day list fields use the
		// DayListWindow prefab, which is why two day lists can appear.
		if (open) Scene.Open();
		MainShow main = new GameObject("MainShow").AddComponent<MainShow>();
		main.dayListShow = Shows("DayListWindow");
		main.dayContentShow = Shows("DayContentWindow");
		main.miniGameDayListShow = Shows("MiniGameListWindow");
		main.readListShow = Shows("ReadListWindow");
		main.juniorDayListShow = Shows("DayListWindow");
		return main;
	}

	[Fact]
	public void MainScreenOpensDayContentUnderTheDayList()
	{
		MainShow main = MainScene(false);
		main.ShowDayContent(new DayContent { DayId = "3" });
		DayListWindowContral list = One<DayListWindowContral>();
		Assert.Equal("3", list.dayId);
		DayContentWindowContral content = One<DayContentWindowContral>();
		Assert.Same(list.transform, content.transform.parent);
		Assert.Equal("3", content.DayContent.DayId);
		main.ShowMiniGameDayContent(new DayContent { DayId = "4" });
		Assert.Equal("4", One<MiniGameListWindowControl>().dayId);
		main.ShowReadList("9");
		Assert.Equal("9", One<ReadListWindowContral>().readId);
		main.ShowJuniorDayList();
		// juniorDayListShow uses the same prefab as dayListShow, so a second DayListWindowContral
		// appears.
		Assert.Equal(2, Object.FindObjectsOfType<DayListWindowContral>().Length);
	}

	[Fact]
	public void PopupsOpenOneWindowEach()
	{
		ShowObject show = Shows("ConfirmWindow");
		Receiver receiver = new GameObject("Target").AddComponent<Receiver>();
		show.targetObject = receiver.gameObject;
		show.method = "Done";
		// Show places the window under the camera and passes it to the method named by method on
		// targetObject.
		GameObject window = show.Show();
		Assert.Same(camera.transform, window.transform.parent);
		Assert.Same(window, receiver.last);
		// ShowNoRet destroys the window shown before and leaves exactly one confirm window.
		show.ShowNoRet();
		Assert.True(window == null);
		One<ConfirmWindow>();
		show.CloseObject();
		// CloseObject's removal only takes effect after a frame.
		EngineHost.Frame();
		Assert.Empty(Object.FindObjectsOfType<ConfirmWindow>());

		// Each of these calls replaces instantiateObject, whose name starts with the prefab it
		// came from.
		show.ShowCXK();
		Assert.StartsWith("SetCXK", show.instantiateObject.name);
		show.SetFullcodeToShow();
		Assert.StartsWith("SetFullcodeWindow", show.instantiateObject.name);
		show.SetCXKcodeToShow();
		Assert.StartsWith("SetCXK", show.instantiateObject.name);
		show.ConfirmToShow();
		// ConfirmToShow opens a press-to-confirm window that calls Show on this ShowObject.
		PressToConfirm press = One<PressToConfirm>();
		Assert.Same(show.gameObject, press.target);
		Assert.Equal("Show", press.confirmFunction);
		// With the Windows channel, ConfirmToShowSelfFunction replaces the press window with a
		// confirm window that calls the given method.
		GlobalStaticParameter.GLOBAL_CHANNELS = "Windows";
		show.ConfirmToShowSelfFunction(receiver.gameObject, "Done");
		Assert.True(press == null);
		ConfirmWindow answer = One<ConfirmWindow>();
		Assert.Equal("Done", answer.confirmFunction);
		show.DestoryObject();
		Assert.True(answer == null);
	}

	[Fact]
	public void PopupLoginAndVipChecks()
	{
		ShowObject show = Shows("ConfirmWindow");
		show.checkLogin = true;
		// Not logged in, so a login-checked show opens nothing.
		Assert.Null(show.Show());
		Student student = Register();
		show.checkVIP = true;
		// Logged in but not VIP: Show returns null and opens the VIP-only window instead.
		Assert.Null(show.Show());
		Assert.NotNull(GameObject.Find("VIPOnlyWindow(Clone)"));
		Server.GiveVip(student.Sid, 30);
		Login(student);
		Assert.NotNull(show.Show());
	}

	[Fact]
	public void ConfirmDialogs()
	{
		QuitContral quit = new GameObject("Quit").AddComponent<QuitContral>();
		// Two Escape presses, each followed by a frame, still leave exactly one confirm window.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		ConfirmWindow window = One<ConfirmWindow>();
		Assert.Equal("确认退出吗？", window.messageLabel.text);
		window.Confirm();
		Assert.True(EngineHost.QuitRequested);

		PressToConfirm press = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/Windows/PressToConfirmWindow"))).GetComponent<PressToConfirm>();
		Receiver receiver = new GameObject("Target").AddComponent<Receiver>();
		press.target = receiver.gameObject;
		press.confirmFunction = "Done";
		// Holding for 2 s, releasing and holding 2 s more calls nothing, since the release starts
		// the hold over; 4 s of unbroken holding calls the target once and destroys the window.
		press.OnPress();
		EngineHost.RunFor(2f);
		press.OnRelease();
		press.OnPress();
		EngineHost.RunFor(2f);
		Assert.Equal(0, receiver.calls);
		EngineHost.RunFor(2f);
		Assert.Equal(1, receiver.calls);
		Assert.True(press == null);
	}

	[Fact]
	public void LoadingOverlayFollowsItsTarget()
	{
		LoadingObjContral overlay = Global<LoadingObjContral>(GlobalStaticParameter.GLOBAL_GAMEOBJECT_LOADING);
		UIPanel panel = overlay.GetComponent<UIPanel>();
		LoginWindowContral login = LoginWindow();
		login.sid.value = "nobody";
		login.password.value = "x";
		// Login starts a request for an unknown user, and the overlay takes the login window as
		// its target at once.
		login.Login();
		Assert.Same(login.gameObject, overlay.target);
		EngineHost.Frame();
		// One frame later the overlay's panel is fully visible, and it is hidden again one frame
		// after the request ends.
		Assert.Equal(1f, panel.alpha);
		Assert.StartsWith("数据请求中.", overlay.processText.text);
		Run(() => !login.dataRequestAPIImp.isRequesting);
		EngineHost.Frame();
		Assert.Equal(0f, panel.alpha);

		login.Login();
		EngineHost.Frame();
		// With isHiddeWhenRet off the overlay would not hide on the reply, so the hiding here
		// comes from Close, which also ends the request.
		login.dataRequestAPIImp.isHiddeWhenRet = false;
		overlay.Close();
		Assert.False(login.dataRequestAPIImp.isRequesting);
		EngineHost.Frame();
		Assert.Equal(0f, panel.alpha);
	}

	[Fact]
	public void LoadingOverlayStates()
	{
		LoadingObjContral overlay = Global<LoadingObjContral>(GlobalStaticParameter.GLOBAL_GAMEOBJECT_LOADING);
		GameObject target = new GameObject("Target");
		DataRequestBase request = target.AddComponent<DataRequestBase>();
		overlay.target = target;
		// A request that does not ask to show loading leaves the overlay idle.
		request.isRequesting = true;
		request.isShowLoading = false;
		EngineHost.Frame();
		Assert.False(overlay.isLoading);
		// With isHiddeWhenRet off, the overlay keeps loading after the request has ended.
		request.isShowLoading = true;
		request.isRequesting = false;
		request.isHiddeWhenRet = false;
		EngineHost.Frame();
		Assert.True(overlay.isLoading);

		// A download in progress keeps the overlay loading and sets the request's isHiddeWhenRet
		// back on, so the end of the download hides it.
		DownLoadBase download = target.AddComponent<DownLoadBase>();
		download.isDownloading = true;
		EngineHost.Frame();
		Assert.True(overlay.isLoading);
		Assert.True(request.isHiddeWhenRet);
		download.isDownloading = false;
		EngineHost.Frame();
		Assert.False(overlay.isLoading);

		Object.DestroyImmediate(request);
		download.isLoading = true;
		overlay.loadType = LoadingObjContral.LoadingType.Download;
		// 0.456 shows as "45%", not "46%": the percentage is cut, not rounded.
		overlay.processNum = 0.456f;
		EngineHost.Frame();
		Assert.Equal("45%", overlay.processPercent.text);
	}

	[Fact]
	public void DownloadThenInstall()
	{
		GameObject go = new GameObject("DownloadInstall");
		DownloadInstallWindowControl window = go.AddComponent<DownloadInstallWindowControl>();
		window.downLoadBase = go.AddComponent<DownLoadBase>();
		// Setting Url on the window starts the download; the test makes no other call before
		// waiting for the install.
		window.Url = "http://" + Server.Address + GlobalStaticParameter.GLOBAL_VERSION_PATH + "/game.apk";
		Run(() => EngineHost.AndroidCalls.Exists(c => c.Contains("installApk(")));
		string path = System.IO.Path.Combine(Application.persistentDataPath, "game.apk");
		// The file is saved under persistentDataPath with the URL's file name and handed to
		// installApk.
		Assert.Contains(path, EngineHost.AndroidCalls.Find(c => c.Contains("installApk(")));
		Assert.True(new System.IO.FileInfo(path).Length > 0);
		Assert.False(window.downLoadBase.isDownloading);
	}

	[Fact]
	public void MuteSwitchesShareTheirFlag()
	{
		// Clearing "music" first gives both switches the same starting state, shown by toggle 0
		// being on.
		GlobalParameterDict.setValue("music", null);
		MuteAudioSource[] switches = new MuteAudioSource[2];
		for (int i = 0; i < 2; i++)
		{
			switches[i] = new GameObject("Mute" + i).AddComponent<MuteAudioSource>();
			switches[i].audioSource = switches[i].gameObject.AddComponent<AudioSource>();
			switches[i].audioSourceFlag = "music";
			switches[i].toggle = Child<UIToggle>(switches[i].gameObject, "Toggle");
		}
		EngineHost.Frame();
		// After one frame the manager lists both switches in the order they were made.
		Assert.Equal(switches, Global<MuteAudioSourceManager>(GlobalStaticParameter.GLOBAL_GAMEOBJECT_AUDIOSOURCE).muteAudioSources);
		Assert.True(switches[0].toggle.value);
		switches[0].ChangeAudioSourceMute();
		Assert.True(switches[0].audioSource.mute);
		Assert.False(switches[0].toggle.value);
		// Both switches change the shared flag: after the second change switch 1's source is
		// unmuted and the flag reads false.
		switches[1].ChangeAudioSourceMute();
		Assert.False(switches[1].audioSource.mute);
		Assert.Equal(false, GlobalParameterDict.getValue("music"));
		// The Temp variants only change the sources: after them the flag still reads false and
		// switch 1's toggle is still on.
		switches[1].SetAudioSourceMute();
		switches[0].SetAudioSourceUnMuteTemp();
		Assert.True(switches[0].audioSource.mute);
		switches[1].SetAudioSourceUnMute();
		switches[1].SetAudioSourceMuteTemp();
		Assert.True(switches[1].audioSource.mute);
		Assert.Equal(false, GlobalParameterDict.getValue("music"));
		Assert.True(switches[1].toggle.value);
	}

	[Fact]
	public void ToastShowsThenFadesAway()
	{
		Global<MessageCenter>(GlobalStaticParameter.GLOBAL_GAMEOBJECT_MESSAGE).ShowMessage(1f, "你好");
		StringMessageContral toast = One<StringMessageContral>();
		Assert.Equal("你好", toast.content.text);
		Assert.Same(camera.transform, toast.transform.parent);
		// Given one second, the toast is still there at 1.1 s and gone by 1.6 s, so it fades out
		// after its time.
		EngineHost.RunFor(1.1f);
		Assert.True(toast != null);
		EngineHost.RunFor(0.5f);
		Assert.True(toast == null);
	}

	[Fact]
	public void TipsAndHelp()
	{
		TipsShowControl tips = new GameObject("Tips").AddComponent<TipsShowControl>();
		tips.showLabel = Child<UILabel>(tips.gameObject, "Label");
		tips.changeTime = 1f;
		// With changeTime 1, each 1.1 s step changes the label once; after two changes it shows
		// the first text again.
		EngineHost.RunFor(1.1f);
		string first = tips.showLabel.text;
		EngineHost.RunFor(1.1f);
		Assert.NotEqual(first, tips.showLabel.text);
		EngineHost.RunFor(1.1f);
		Assert.Equal(first, tips.showLabel.text);

		TipsWindowContral window = new GameObject("TipsWindow").AddComponent<TipsWindowContral>();
		window.background = Child<UISprite>(window.gameObject, "Background");
		window.title = Child<UILabel>(window.gameObject, "Title");
		window.content = Child<UILabel>(window.gameObject, "Content");
		// Setting Tip fills the labels and sizes the background to the given width.
		window.Tip = new Tips { Title = "标题", Content = "内容", Width = 300, Height = 200 };
		Assert.Equal("内容", window.content.text);
		Assert.Equal(300, window.background.width);

		HelpInfo help = new GameObject("Help").AddComponent<HelpInfo>();
		help.label = Child<UILabel>(help.gameObject, "Label");
		help.contentText = "安卓";
		help.iosText = "苹果";
		help.pcText = "电脑";
		GlobalStaticParameter.GLOBAL_CHANNELS = "IOS-16";
		// The channel is read again each frame, so changing GLOBAL_CHANNELS is enough to switch
		// the text; the iOS text also sets font size 35.
		EngineHost.Frame();
		Assert.Equal("苹果", help.label.text);
		Assert.Equal(35, help.label.fontSize);
		GlobalStaticParameter.GLOBAL_CHANNELS = "Windows";
		EngineHost.Frame();
		Assert.Equal("电脑", help.label.text);
	}

	[Fact]
	public void VipHidesAndShows()
	{
		GlobalParameterDict.setValue("appleIsProduct", null);
		RemoveIfVIP removeIfVip = new GameObject("RemoveIfVIP").AddComponent<RemoveIfVIP>();
		RemoveAtIOSShenHe removeAtShenHe = new GameObject("RemoveAtIOSShenHe").AddComponent<RemoveAtIOSShenHe>();
		removeAtShenHe.disableObject = Child<Transform>(removeAtShenHe.gameObject, "Content").gameObject;
		// Logged out: the RemoveIfVIP object stays, and the review-hidden content is inactive.
		EngineHost.Frame();
		Assert.True(removeIfVip.gameObject.activeSelf);
		Assert.False(removeAtShenHe.disableObject.activeSelf);

		Student student = Register();
		Server.GiveVip(student.Sid, 30);
		Login(student);
		EngineHost.Frame();
		// After a VIP login the RemoveIfVIP object is deactivated; after Logout the review content
		// shows again.
		Assert.False(removeIfVip.gameObject.activeSelf);
		Assert.False(removeAtShenHe.disableObject.activeSelf);
		Info.Logout();
		EngineHost.Frame();
		Assert.True(removeAtShenHe.disableObject.activeSelf);
	}

	[Fact]
	public void PlatformAndPositionRules()
	{
		// With appleIsProduct "NO" the pay buttons show the SHEHE object and hide NOTSHEHE.
		GlobalParameterDict.setValue("appleIsProduct", "NO");
		RemoveAtIOSShenHeForPayButton payButton = new GameObject("PayButtons").AddComponent<RemoveAtIOSShenHeForPayButton>();
		payButton.object_SHEHE = Child<Transform>(payButton.gameObject, "ShenHe").gameObject;
		payButton.object_NOTSHEHE = Child<Transform>(payButton.gameObject, "NotShenHe").gameObject;
		// The channel is Android from GameTest's constructor, so removeAt "android" deactivates
		// this object, while the one with removeAt unset stays active.
		RemoveAtPlatform atAndroid = new GameObject("AtAndroid").AddComponent<RemoveAtPlatform>();
		atAndroid.removeAt = "android";
		RemoveAtPlatform atIos = new GameObject("AtIos").AddComponent<RemoveAtPlatform>();
		GameObject randomObject = new GameObject("Random");
		// The object is inactive while its list is set, so the component sees all three on
		// activation and leaves exactly one active.
		randomObject.SetActive(false);
		RandomShowObject random = randomObject.AddComponent<RandomShowObject>();
		random.objectList = new System.Collections.Generic.List<GameObject> { new GameObject("A"), new GameObject("B"), new GameObject("C") };
		randomObject.SetActive(true);
		LockPosition locked = new GameObject("Locked").AddComponent<LockPosition>();
		locked.transform.localPosition = new Vector3(5, 6, 0);
		EngineHost.Frame();
		Assert.True(payButton.object_SHEHE.activeSelf);
		Assert.False(payButton.object_NOTSHEHE.activeSelf);
		Assert.False(atAndroid.gameObject.activeSelf);
		Assert.True(atIos.gameObject.activeSelf);
		Assert.Single(random.objectList.FindAll(o => o.activeSelf));
		locked.transform.localPosition = new Vector3(9, 9, 0);
		EngineHost.Frame();
		// LockPosition restores x to 5 but lets y follow to 9.
		Assert.Equal(5f, locked.transform.localPosition.x);
		Assert.Equal(9f, locked.transform.localPosition.y);
	}
}
