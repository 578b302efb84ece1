using UnityEngine;
using Xunit;

public class AccountTests : GameTest
{
	/// <summary>
	/// Starts at 13000000000 plus a random multiple of 10 below 900000000, so at most 13899999990,
	/// and each NewPhone takes the next value: a draw of 5 gives 13000000050, then 13000000051.
	/// Every number stays eleven digits long.
	/// </summary>
	static long nextPhone = 13000000000 + new System.Random().Next(0, 90000000) * 10L;
	/// <summary>
	/// The post-increment hands out the current value and moves on; this shared counter works
	/// because GameTest turns off parallel test runs.
	/// </summary>
	static string NewPhone() { return (nextPhone++).ToString(); }

	// The inputs, labels and code buttons that the register, forgotten-password and phone windows pass to the login window.
	UIInput phone, ver, pw;
	UILabel tip;
	GameObject verButton, verCan;

	/// <summary>
	/// The phone, code and tip children keep fixed names; the password input is always the child
	/// named NewPassword, and the code button's name comes from the caller: NewVerButton in the
	/// register form, VerButton in the forgotten-password and phone forms.
	/// </summary>
	void PhoneForm(GameObject parent, string buttonName)
	{
		phone = Child<UIInput>(parent, "Phone");
		ver = Child<UIInput>(parent, "Ver");
		pw = Child<UIInput>(parent, "NewPassword");
		tip = Child<UILabel>(parent, "Tip");
		verButton = Child<Transform>(parent, buttonName).gameObject;
		verCan = Child<Transform>(parent, "VerCanButton").gameObject;
	}

	/// <summary>
	/// Always binds the register form's children, even when buttonName is VerButton. If GetVerCode
	/// refuses the number locally and sends nothing, isRequesting is already false and Run returns
	/// at once, so the caller must check tip itself.
	/// </summary>
	LoginWindowContral AskCode(string number, string buttonName)
	{
		LoginWindowContral login = LoginWindow();
		PhoneForm(login.registerObj, buttonName);
		phone.value = number;
		login.GetVerCode(phone, ver, verButton, verCan, tip);
		Run(() => !login.dataRequestAPIImp.isRequesting);
		return login;
	}

	/// <summary>
	/// The password is "pw" plus the last four digits (Substring(7) of an eleven-digit number):
	/// 13000000051 gives "pw0051". Run waits until the logged-in sid is this number, and the window
	/// is destroyed at once so that later lookups don't find it.
	/// </summary>
	Student PhoneAccount(string number)
	{
		LoginWindowContral login = AskCode(number, "NewVerButton");
		// Server.CodeFor reads the code the server sent for this number, so it only has a value
		// after AskCode's request has finished.
		ver.value = Server.CodeFor(number);
		pw.value = "pw" + number.Substring(7);
		login.RegisterSave(phone, ver, pw, tip);
		Run(() => Info.IsLogin && Info.Student.Sid == number);
		Object.DestroyImmediate(login.gameObject);
		return Info.Student;
	}

	[Fact]
	public void LoginSetsTheStudentAndGlobalsThenClosesTheWindow()
	{
		Student student = Register();
		// A window tagged CloseAfterPay must be destroyed by the login; the assertion on payWindow
		// == null checks this.
		GameObject payWindow = new GameObject("PayWindow");
		payWindow.tag = "CloseAfterPay";
		payWindow.AddComponent<WindowBase>();
		Receiver receiver = new GameObject("Target").AddComponent<Receiver>();
		// Clearing the achievement value first means the final Run can only pass once the login
		// has loaded it again.
		GlobalParameterDict.setValue(GlobalStaticParameter.GLOBAL_PARAMER_STUDENT_ACHIEVEMENT, null);
		Server.SetStars(student.Sid, "1", 3);
		LoginWindowContral login = LoginWindow();
		// The window calls the method named in callbackMethod on target once per login; Receiver
		// counts the calls.
		login.target = receiver.gameObject;
		login.callbackMethod = "Done";
		login.sid.value = student.Sid;
		login.password.value = student.Password;
		login.Login();
		// Unity's object equality makes a destroyed component compare equal to null, so this waits
		// until the window has closed itself.
		Run(() => login == null);

		Assert.True(Info.IsLogin);
		Assert.Equal(student.Sid, Info.Student.Sid);
		Assert.Equal("http://" + Server.Address, GlobalParameterDict.getValue(GlobalStaticParameter.GLOBAL_APIURL));
		Assert.NotNull(GlobalParameterDict.getValue("alipayPostURLForV41"));
		Assert.NotNull(GlobalParameterDict.getValue("weixinPostURLForV41"));
		Assert.NotNull(GlobalParameterDict.getValue("applePostURLForV41"));
		Assert.Equal(student.Sid, Global<DBManager>(GlobalStaticParameter.GLOBAL_GAMEOBJECT_DBMANAGER).GetLastLoginLog().Sid);
		Assert.Equal(1, receiver.calls);
		Assert.True(payWindow == null);
		// A freshly registered account without VIP gets no phone-binding window; in BindAPhone the
		// same login after GiveVip opens exactly one.
		Assert.Empty(Object.FindObjectsOfType<SavePhoneFun>());
		// Achievement and day stars arrive after the window has closed, so the test waits for them
		// instead of asserting at once.
		Run(() => GlobalParameterDict.getValue(GlobalStaticParameter.GLOBAL_PARAMER_STUDENT_ACHIEVEMENT) != null && Info.DayStars != null && Info.DayStars.ContainsKey("1"));
		Assert.Equal("3", Info.DayStars["1"]);
	}

	[Fact]
	public void LoginRules()
	{
		Student student = Register();
		LoginWindowContral login = LoginWindow();
		// Both fields are still empty, so Login refuses before any request: isRequesting stays
		// false and the tip is set synchronously.
		login.Login();
		Assert.False(login.dataRequestAPIImp.isRequesting);
		Assert.Equal("提示:用户名不能为空.", login.errorTipLabel.text);

		login.sid.value = student.Sid;
		login.password.value = "wrong";
		login.Login();
		Run(() => !login.dataRequestAPIImp.isRequesting);
		// Server-side rejections show in errorTipLabel, not in a tip label passed in.
		Assert.Equal("用户名或密码错误", login.errorTipLabel.text);
		Assert.False(Info.IsLogin);
		// Port 1 on the local host gets no answer, which gives the network-error message; the
		// address is set back before the VIP check below logs in again.
		GlobalStaticParameter.GLOBAL_LOGINSERVERIP = "127.0.0.1:1/approot";
		login.Login();
		Run(() => !login.dataRequestAPIImp.isRequesting);
		Assert.Equal("信息：网络异常，请稍后再试。", login.errorTipLabel.text);
		GlobalStaticParameter.GLOBAL_LOGINSERVERIP = Server.Address;

		// An expired service is no VIP.
		Server.GiveVip(student.Sid, -1);
		Login(student);
		Assert.False(Info.IsVIP);
	}

	[Fact]
	public void RememberedLoginFillsLogsInAndForgets()
	{
		Student student = Register();
		LoginWindowContral login = LoginWindow();
		// Show fills both fields from the last login log, which Register has just written for this
		// account.
		login.Show();
		Assert.Equal(student.Sid, login.sid.value);
		Assert.Equal(student.Password, login.password.value);

		login.LoginAuto();
		Run(() => login == null);
		Assert.Equal(student.Sid, Info.Student.Sid);

		login = LoginWindow();
		// ShowNowSidAndDeleteSid keeps the sid, clears the password and removes the account's log,
		// so the last log is either absent or another account's.
		login.ShowNowSidAndDeleteSid(student.Sid);
		Assert.Equal(student.Sid, login.sid.value);
		Assert.Equal("", login.password.value);
		Loginlog last = Global<DBManager>(GlobalStaticParameter.GLOBAL_GAMEOBJECT_DBMANAGER).GetLastLoginLog();
		Assert.True(last == null || last.Sid != student.Sid);
	}

	[Fact]
	public void QuickRegisterShowsTheNewAccount()
	{
		LoginWindowContral login = LoginWindow();
		// Unlike Register, the window stays open: it shows the new sid and password in
		// registerBackObj and hides formObj.
		login.AutoRegister();
		Run(() => Info.IsLogin);
		Assert.Equal(Info.Student.Sid, login.sidLabel.text);
		Assert.Equal(Info.Student.Password, login.passwordLabel.text);
		Assert.True(login.registerBackObj.activeSelf);
		Assert.False(login.formObj.activeSelf);
	}

	[Fact]
	public void RegisterWithAPhoneCode()
	{
		string number = NewPhone();
		LoginWindowContral login = AskCode(number, "NewVerButton");
		// Once a code has been asked for successfully, the code button is hidden and the countdown
		// button shown in its place.
		Assert.False(verButton.activeSelf);
		Assert.True(verCan.activeSelf);
		ver.value = Server.CodeFor(number);
		pw.value = "secret";
		login.RegisterByVercode(phone, ver, pw, verButton, verCan, tip);
		Run(() => Info.IsLogin);
		// Registering by code makes the phone number the account's sid.
		Assert.Equal(number, Info.Student.Sid);
		Assert.Equal(number, login.sidLabel.text);
	}

	[Fact]
	public void RegistrationChecks()
	{
		string taken = PhoneAccount(NewPhone()).Sid;
		// The server refuses a code for a number that is already registered, and the code button
		// is shown again.
		LoginWindowContral login = AskCode(taken, "NewVerButton");
		Assert.Equal("该手机号码已注册", tip.text);
		Assert.True(verButton.activeSelf);

		string number = NewPhone();
		phone.value = number;
		ver.value = "123456";
		// A new window has been asked for no code, so any phone counts as not matching and the tip
		// is set without a request; the fields still point at the previous window's children.
		LoginWindow().RegisterByVercode(phone, ver, pw, verButton, verCan, tip);
		Assert.Equal("提示:手机号码与之前的不一致,请重新输入.", tip.text);
		// AskCode rebinds the shared fields to the new window's register form.
		login = AskCode(number, "NewVerButton");
		string code = Server.CodeFor(number);
		phone.value = "";
		login.RegisterSave(phone, ver, pw, tip);
		Assert.Equal("提示:您输入的手机号码为空.", tip.text);
		// "123" is too short for a phone number; the next case is a valid number that differs from
		// the one the code went to.
		phone.value = "123";
		login.RegisterByVercode(phone, ver, pw, verButton, verCan, tip);
		Assert.Equal("提示:您输入的手机号码有误.", tip.text);
		phone.value = NewPhone();
		login.RegisterByVercode(phone, ver, pw, verButton, verCan, tip);
		Assert.Equal("提示:手机号码与之前的不一致,请重新输入.", tip.text);
		phone.value = number;
		// Picks a code sure to differ from the real one: "111111" if the server sent "000000",
		// otherwise "000000".
		ver.value = code == "000000" ? "111111" : "000000";
		pw.value = "secret";
		login.RegisterByVercode(phone, ver, pw, verButton, verCan, tip);
		Run(() => !login.dataRequestAPIImp.isRequesting);
		Assert.Equal("验证码错误", login.errorTipLabel.text);
		ver.value = code;
		// Thirteen characters exceed the twelve allowed, so RegisterSave stops before any request,
		// as the isRequesting check confirms.
		pw.value = "1234567890123";
		login.RegisterSave(phone, ver, pw, tip);
		Assert.Equal("提示:密码长度不能超过12个字符.", tip.text);
		Assert.False(login.dataRequestAPIImp.isRequesting);
	}

	[Fact]
	public void ForgottenPasswordSetsANewOne()
	{
		string number = NewPhone();
		PhoneAccount(number);
		LoginWindowContral login = LoginWindow();
		// The forgotten-password form holds two steps, First for phone and code and Second for the
		// new password with the sid shown.
		GameObject first = Child<Transform>(login.forgetPWForm, "First").gameObject;
		GameObject second = Child<Transform>(login.forgetPWForm, "Second").gameObject;
		UILabel sidLabel = Child<UILabel>(second, "Sid");
		login.ForgetPWOne(first);
		Assert.False(login.formObj.activeSelf);
		PhoneForm(first, "VerButton");
		phone.value = number;
		ver.value = "123456";
		// No code has been asked for in this window yet, so the phone does not match and the first
		// step stops locally.
		login.ForgetPWTwo(phone, ver, tip, first, second, sidLabel);
		Assert.Equal("提示:手机号码与之前的不一致,请重新输入.", tip.text);
		login.GetVerCode(phone, ver, verButton, verCan, tip);
		Run(() => !login.dataRequestAPIImp.isRequesting);
		ver.value = Server.CodeFor(number) == "000000" ? "111111" : "000000";
		// A wrong code does not stop ForgetPWTwo here; the server rejects it when ForgetPWTwoSave
		// sends it, and its message goes to errorTipLabel.
		login.ForgetPWTwo(phone, ver, tip, first, second, sidLabel);
		pw.value = "newpw1";
		login.ForgetPWTwoSave(phone, pw, tip);
		Run(() => !login.dataRequestAPIImp.isRequesting);
		Assert.Equal("验证码错误", login.errorTipLabel.text);
		ver.value = Server.CodeFor(number);
		login.ForgetPWTwo(phone, ver, tip, first, second, sidLabel);
		Assert.True(second.activeSelf);
		Assert.Equal(number, sidLabel.text);
		// Saving fills the login form's sid and password with the new values and shows formObj
		// again, so Login below uses the new password.
		login.ForgetPWTwoSave(phone, pw, tip);
		Run(() => login.sid.value == number);
		Assert.Equal("newpw1", login.password.value);
		Assert.True(login.formObj.activeSelf);
		login.Login();
		Run(() => login == null);
		Assert.Equal(number, Info.Student.Sid);

		// For an unregistered number, asking for a code with the VerButton name gets the server's
		// not-registered message.
		login = AskCode(NewPhone(), "VerButton");
		Assert.Equal("该手机号码未注册", tip.text);
	}

	[Fact]
	public void BindAPhone()
	{
		// A VIP without a phone logs in; the window that the game opens binds one with its own views.
		Student student = Register();
		Server.GiveVip(student.Sid, 30);
		Login(student);
		SavePhoneFun window = Assert.Single(Object.FindObjectsOfType<SavePhoneFun>());
		// The phone window brings its own views, found by path under its transform instead of
		// through PhoneForm.
		phone = window.transform.Find("Phone").GetComponent<UIInput>();
		ver = window.transform.Find("Ver").GetComponent<UIInput>();
		verButton = window.transform.Find("VerButton").gameObject;
		verCan = window.transform.Find("VerCanButton").gameObject;
		tip = window.transform.Find("ErrorTip").GetComponent<UILabel>();
		string number = NewPhone();
		phone.value = number;
		ver.value = "123456";
		window.SavePhone(phone, ver, verButton, verCan, tip);
		Assert.Equal("提示:手机号码与之前的不一致,请重新输入.", tip.text);
		// Dropping the first digit leaves ten digits, which the window rejects as a wrong number
		// without a request.
		phone.value = number.Substring(1);
		window.GetVerCodeSavePhone(phone, ver, verButton, verCan, tip);
		Assert.Equal("提示:您输入的手机号码有误.", tip.text);
		phone.value = number;
		window.GetVerCodeSavePhone(phone, ver, verButton, verCan, tip);
		// The button hides as soon as the request starts, before the server's answer; the 60
		// seconds below let the countdown bring it back.
		Assert.False(verButton.activeSelf);
		Run(() => !window.dataRequestAPIImp.isRequesting);
		Assert.Equal("验证码已发送", tip.text);
		EngineHost.RunFor(60f);
		Assert.True(verButton.activeSelf);
		Assert.False(verCan.activeSelf);
		ver.value = Server.CodeFor(number);
		window.SavePhone(phone, ver, verButton, verCan, tip);
		Run(() => window == null);
		Assert.Equal("手机号码保存成功", Toast());
		// Logging in again reloads the student, whose Mobile is now the bound number.
		Assert.Equal(number, Login(student).Mobile);

		// The login window's twin; a phone already used gets the server's message.
		LoginWindowContral login = LoginWindow();
		PhoneForm(login.formObj, "VerButton");
		// This number was bound above, so the server refuses it; the test checks only that some
		// message came and that the button is back.
		phone.value = number;
		login.GetVerCodeSavePhone(phone, ver, verButton, verCan, tip);
		Run(() => !login.dataRequestAPIImp.isRequesting);
		Assert.NotEqual("", tip.text);
		Assert.True(verButton.activeSelf);
		string other = NewPhone();
		phone.value = other;
		login.GetVerCodeSavePhone(phone, ver, verButton, verCan, tip);
		Run(() => !login.dataRequestAPIImp.isRequesting);
		ver.value = Server.CodeFor(other) == "000000" ? "111111" : "000000";
		login.SavePhone(phone, ver, verButton, verCan, tip);
		Run(() => !login.dataRequestAPIImp.isRequesting);
		Assert.Equal("验证码错误", login.errorTipLabel.text);
		ver.value = Server.CodeFor(other);
		login.SavePhone(phone, ver, verButton, verCan, tip);
		Run(() => !login.dataRequestAPIImp.isRequesting);
		Assert.Equal("手机号码保存成功", Toast());
	}

	/// <summary>
	/// Builds the coupon window on a bare object: its request component, the code input (which is
	/// also inputObject) and a display part with its own label. It also rebinds the shared tip
	/// field.
	/// </summary>
	YHMCodeContral CouponWindow()
	{
		GameObject go = new GameObject("YHMWindow");
		YHMCodeContral window = go.AddComponent<YHMCodeContral>();
		window.dataRequestAPIImp = go.AddComponent<DataRequestBase>();
		window.yhmcode = Child<UIInput>(go, "Code");
		window.inputObject = window.yhmcode.gameObject;
		window.displayObject = Child<Transform>(go, "Display").gameObject;
		window.displayObjectCode = Child<UILabel>(window.displayObject, "Code");
		tip = Child<UILabel>(go, "Tip");
		return window;
	}

	[Fact]
	public void CouponCodeIsSavedAndShown()
	{
		Register();
		YHMCodeContral window = CouponWindow();
		// "YHM20260000000000" has 17 characters, more than the 15 allowed, so the window refuses
		// it locally.
		window.yhmcode.value = "YHM20260000000000";
		window.SaveYHMCode(window.yhmcode, tip);
		Assert.Equal("提示：优惠码长度不能超过15个字符。", tip.text);
		window.yhmcode.value = "NOPE";
		window.SaveYHMCode(window.yhmcode, tip);
		Run(() => !window.dataRequestAPIImp.isRequesting);
		Assert.Equal("优惠码不存在", tip.text);
		// YHM2026 is the code the shared server was started with in GameTest; a valid code closes
		// the window and is stored on the student.
		window.yhmcode.value = "YHM2026";
		window.SaveYHMCode(window.yhmcode, tip);
		Run(() => window == null);
		Assert.Equal("YHM2026", Info.Student.Yhmcode);

		window = CouponWindow();
		// After one frame a new window for a student who has a code shows the code instead of the
		// input.
		EngineHost.Frame();
		Assert.False(window.inputObject.activeSelf);
		Assert.True(window.displayObject.activeSelf);
		Assert.Equal("YHM2026", window.displayObjectCode.text);

		// With no stored code and an empty input, the window shows a toast instead of setting tip.
		Info.Student.Yhmcode = null;
		window.yhmcode.value = "";
		window.SaveYHMCode(window.yhmcode, tip);
		Assert.Equal("您的优惠码未设置，您可以在屏幕右上角设置。", Toast());
	}

	[Fact]
	public void CodeButtonComesBackAfterTheCountdown()
	{
		GameObject button = new GameObject("VerButton");
		button.SetActive(false);
		VerCanTime countdown = new GameObject("VerCanButton").AddComponent<VerCanTime>();
		countdown.VerButton = button;
		countdown.label = Child<UILabel>(countdown.gameObject, "Label");
		// remainTime is static, so it is set before the first frame and is shared by every
		// countdown.
		VerCanTime.remainTime = 3f;
		EngineHost.Frame();
		// After one frame of the three-second countdown the label reads two seconds.
		Assert.Equal("如未收到验证码\n2秒后重试", countdown.label.text);
		EngineHost.RunFor(3f);
		Assert.True(button.activeSelf);
		Assert.False(countdown.gameObject.activeSelf);
	}

	[Fact]
	public void LastLoginNameIsKeptAcrossRuns()
	{
		PlayerPrefsUtil.SaveLastLogin("小明");
		// Reset starts the engine over, but the saved name must still be readable afterwards.
		EngineHost.Reset();
		Assert.Equal("小明", PlayerPrefsUtil.GetLastLogin());
	}
}
