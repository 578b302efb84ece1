// Stand-in for the game's login / API / payment server: HTTP on 127.0.0.1, state in memory, nothing is ever billed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;

public class GameServer : IDisposable
{
	class Account
	{
		public string Sid, Password, Mobile, Yhmcode, Text = "12";
		public List<Dictionary<string, string>> Services = new List<Dictionary<string, string>>();
		public Dictionary<string, string> Stars = new Dictionary<string, string>();
		public List<string> Missions = new List<string>();
	}

	static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	static readonly string[] SidMethods = { "ForgetPWSaveFor41", "SavePhone", "saveYHMCode", "savePoemRecord", "getDayStars", "updateMission" };
	HttpListener listener;
	readonly List<Account> accounts = new List<Account>();
	readonly Dictionary<string, string> codes = new Dictionary<string, string>();
	readonly HashSet<string> coupons;
	readonly Random random = new Random();
	int nextSid = 10000000, nextOrder;
	public int Port;
	public string Address => "127.0.0.1:" + Port + "/approot";
	public Dictionary<string, byte[]> Recordings = new Dictionary<string, byte[]>();

	GameServer(string[] coupons) { this.coupons = new HashSet<string>(coupons ?? new string[0]); }

	public static GameServer Start(params string[] coupons)
	{
		GameServer s = new GameServer(coupons);
		for (int tries = 0; s.listener == null; tries++)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			s.Port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			HttpListener l = new HttpListener();
			l.Prefixes.Add("http://127.0.0.1:" + s.Port + "/");
			try { l.Start(); s.listener = l; }
			catch (HttpListenerException) { if (tries > 4) throw; }
		}
		new Thread(s.Loop) { IsBackground = true }.Start();
		return s;
	}

	public string CodeFor(string phone) { lock (accounts) return codes.TryGetValue(phone, out string c) ? c : null; }

	public void GiveVip(string sid, int days)
	{
		lock (accounts) Find(sid).Services.Add(new Dictionary<string, string> { ["ProductCode"] = "SZ01",
			["EndTime"] = (DateTimeOffset.UtcNow.ToUnixTimeSeconds() + days * 86400L).ToString() });
	}

	// Not in the game's API: the stars a day's lessons earned, as the game would have reported them.
	public void SetStars(string sid, string dayId, int stars) { lock (accounts) Find(sid).Stars[dayId] = stars.ToString(); }

	public void Dispose() { listener.Close(); }

	Account Find(string sid) { return accounts.Find(a => a.Sid == sid) ?? throw new ArgumentException("no account " + sid); }

	void Loop()
	{
		while (true)
		{
			HttpListenerContext c;
			try { c = listener.GetContext(); } catch { return; }
			try { lock (accounts) Handle(c); }
			catch (Exception e) { Console.Error.WriteLine("[GameServer] " + e); try { c.Response.Abort(); } catch { } }
		}
	}

	void Handle(HttpListenerContext c)
	{
		string path = c.Request.Url.AbsolutePath;
		MemoryStream body = new MemoryStream();
		c.Request.InputStream.CopyTo(body);
		Dictionary<string, string> f = new Dictionary<string, string>();
		Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		ParseForm(c.Request.ContentType, body.ToArray(), f, files);
		// The game's app requests carry the method in the query's a; the page's name is not checked.
		string a = c.Request.QueryString["a"], pay = path.StartsWith("/approot/pay/") ? path.Substring(13) : null, app = path.StartsWith("/approot/apps/") ? WebUtility.UrlDecode(path.Substring(14)) : "";
		Console.WriteLine("[GameServer] " + c.Request.HttpMethod + " " + (a ?? pay ?? path));
		object reply = a != null ? App(a, f, files) : pay != null ? Pay(pay, f) : null;
		if (reply != null) Reply(c, 200, "application/json; charset=utf-8", JsonSerializer.SerializeToUtf8Bytes(reply, Json));
		else if (pay == "web" || pay == "webYHM")
			Reply(c, 200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes("<html><body><h1>" + (pay == "web" ? "网页支付" : "优惠码网页支付")
				+ "</h1><p>sid " + WebUtility.HtmlEncode(c.Request.QueryString["sid"]) + "</p><p>(stand-in: nothing is billed)</p></body></html>"));
		else if (app != "" && c.Request.HttpMethod == "GET")
		{
			byte[] seed = SHA256.HashData(Encoding.UTF8.GetBytes(app)), b = new byte[32768];
			for (int i = 0; i < b.Length; i++) b[i] = (byte)(seed[i % 32] ^ (i >> 5));
			Reply(c, 200, "application/octet-stream", b);
		}
		else Reply(c, 404, "text/plain", Encoding.UTF8.GetBytes("404 Not Found"));
	}

	static void Reply(HttpListenerContext c, int status, string type, byte[] body)
	{
		c.Response.StatusCode = status;
		c.Response.ContentType = type;
		c.Response.ContentLength64 = body.Length;
		c.Response.OutputStream.Write(body, 0, body.Length);
		c.Response.Close();
	}

	// application/x-www-form-urlencoded, or multipart/form-data (every part as text and as bytes)
	static void ParseForm(string type, byte[] b, Dictionary<string, string> f, Dictionary<string, byte[]> files)
	{
		Match bm = Regex.Match(type ?? "", "^multipart/form-data;.*boundary=\"?([^\";]+)");
		if (!bm.Success)
		{
			foreach (string pair in Encoding.UTF8.GetString(b).Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				f[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return;
		}
		byte[] sep = Encoding.ASCII.GetBytes("--" + bm.Groups[1].Value);
		ReadOnlySpan<byte> s = b;
		int i = s.IndexOf(sep);
		while (i >= 0)
		{
			s = s.Slice(i + sep.Length);
			int h = s.IndexOf("\r\n\r\n"u8);
			if (s.StartsWith("--"u8) || h < 0) break;
			string head = Encoding.UTF8.GetString(s.Slice(0, h));
			s = s.Slice(h + 4);
			if ((i = s.IndexOf(sep)) < 0) break;
			byte[] data = s.Slice(0, Math.Max(0, i - 2)).ToArray();
			Match name = Regex.Match(head, "[; ]name=\"?([^\";\r\n]*)");
			if (!name.Success) continue;
			f[name.Groups[1].Value] = Encoding.UTF8.GetString(data);
			files[name.Groups[1].Value] = data;
		}
	}

	static string Get(Dictionary<string, string> f, string k) { return f.TryGetValue(k, out string v) ? v : ""; }
	static object Ok(string msg, object info) { return new Dictionary<string, object> { ["code"] = "1", ["message"] = msg, ["info"] = info }; }
	static object Fail(string msg) { return new Dictionary<string, object> { ["code"] = "0", ["message"] = msg, ["info"] = null }; }
	static object PayFail(string msg) { return new Dictionary<string, object> { ["result"] = 0, ["orderInfo"] = msg }; }
	string Digits(int n) { return string.Concat(Enumerable.Range(0, n).Select(_ => random.Next(10))); }
	bool Used(string phone, Account except = null) { return accounts.Any(a => a != except && (a.Sid == phone || a.Mobile == phone)); }
	static Dictionary<string, string> Ver(string sid, string code, string phone) { return new Dictionary<string, string> { ["Sid"] = sid, ["Code"] = code, ["Phone"] = phone }; }
	static Dictionary<string, string> Stu(Account a)
	{
		return new Dictionary<string, string> { ["Sid"] = a.Sid, ["Password"] = a.Password, ["Mobile"] = a.Mobile, ["Yhmcode"] = a.Yhmcode, ["Text"] = a.Text };
	}

	Account Add(string sid, string password, string mobile)
	{
		Account a = new Account { Sid = sid, Password = password, Mobile = mobile };
		accounts.Add(a);
		return a;
	}

	// An SMS code: kept as the last one sent to the phone and printed as the phone would show it; the reply holds no code.
	object Send(string sid, string phone)
	{
		codes[phone] = Digits(6);
		Console.WriteLine("[GameServer] SMS to " + phone + ": " + codes[phone]);
		return Ok("验证码已发送", Ver(sid, null, phone));
	}

	object App(string m, Dictionary<string, string> f, Dictionary<string, byte[]> files)
	{
		string sid = Get(f, "sid"), phone = Get(f, "phone"), password = Get(f, "password");
		Account a = accounts.Find(x => x.Sid == sid);
		bool phoneOk = phone.Length == 11 && phone.All(char.IsDigit);
		switch (m)
		{
			case "autoRegister":
				return Ok("注册成功", Stu(Add((++nextSid).ToString(), Digits(6), null)));
			case "login":
				a = a ?? accounts.Find(x => sid != "" && x.Mobile == sid);
				if (a == null || a.Password != password) return Fail("用户名或密码错误");
				string u = "http://127.0.0.1:" + Port + "/approot", p = u + "/pay/", id = "com.example.sz.vip";
				return Ok("登录成功", new Dictionary<string, object> {
					["Student"] = Stu(a), ["StudentServiceList"] = a.Services, ["Yhmcode"] = a.Yhmcode,
					["Param"] = new Dictionary<string, string> { ["apiUrl"] = u },
					["Apple"] = new Dictionary<string, string> { ["appleIsProduct"] = "YES", ["applePostURLForV41"] = p + "apple",
						["applePostURLForYHM"] = p + "appleYHM", ["appleVerifyURL6ForV41"] = p + "verify6", ["appleVerifyURL12ForV41"] = p + "verify12",
						["appleVerifyURL36ForV41"] = p + "verify36", ["applePriceProductId"] = id, ["applePriceYHMProductId"] = id + "yhm",
						["applePriceProductIdFor6"] = id + "6", ["applePriceProductIdFor12"] = id + "12", ["applePriceProductIdFor36"] = id + "36",
						["webPayUrl"] = p + "web", ["webPayYHMUrl"] = p + "webYHM" },
					["Alipay"] = new Dictionary<string, string> { ["alipayPostURLForV41"] = p + "alipay" },
					["Weixin"] = new Dictionary<string, string> { ["weixinPostURLForV41"] = p + "weixin" } });
			case "getVerCodeForPWD":
				if (!phoneOk) return Fail("手机号码有误");
				if (Get(f, "type") == "F")
				{
					Account o = accounts.Find(x => x.Mobile == phone);
					return o == null ? Fail("该手机号码未注册") : Send(o.Sid, phone);
				}
				return Used(phone) ? Fail("该手机号码已注册") : Send(phone, phone);
			case "getVerCodeForSavePhone":
				if (!phoneOk) return Fail("手机号码有误");
				return Used(phone) ? Fail("该手机号码已被使用") : Send(phone, phone);
			case "RegisterSave":
				if (CodeFor(sid) != Get(f, "vercode")) return Fail("验证码错误");
				if (Used(sid)) return Fail("该手机号码已注册");
				return password == "" ? Fail("密码不能为空") : Ok("注册成功", Stu(Add(sid, password, sid)));
		}
		if (!SidMethods.Contains(m)) return Fail("未知方法");
		if (a == null) return Fail("用户不存在");
		switch (m)
		{
			case "ForgetPWSaveFor41":
				if (a.Mobile == null || CodeFor(a.Mobile) != Get(f, "vercode")) return Fail("验证码错误");
				if (password == "") return Fail("密码不能为空");
				a.Password = password;
				return Ok("密码修改成功", Ver(a.Sid, a.Password, a.Mobile));
			case "SavePhone":
				if (!phoneOk || CodeFor(phone) != Get(f, "vercode")) return Fail("验证码错误");
				if (Used(phone, a)) return Fail("该手机号码已被使用");
				a.Mobile = phone;
				return Ok("手机号码保存成功", Stu(a));
			case "saveYHMCode":
				if (!coupons.Contains(Get(f, "yhmcode"))) return Fail("优惠码不存在");
				a.Yhmcode = Get(f, "yhmcode");
				return Ok("优惠码保存成功", new Dictionary<string, string> { ["Yhmcode"] = a.Yhmcode });
			case "savePoemRecord":
				byte[] data = files.TryGetValue("file", out byte[] d) ? d : Encoding.UTF8.GetBytes(Get(f, "file"));
				Recordings[a.Sid + "/" + Get(f, "poemId")] = data;
				return Ok("录音保存成功", data.Length.ToString());
			case "getDayStars":
				return Ok("", new Dictionary<string, string>(a.Stars));
			default:
				if (Get(f, "type") != "" && !a.Missions.Contains(Get(f, "type"))) a.Missions.Add(Get(f, "type"));
				return Ok("", a.Missions.ToArray());
		}
	}

	// Pay endpoints: an order number is made; verify answers that nothing was paid.
	object Pay(string kind, Dictionary<string, string> f)
	{
		string y = Get(f, "y"), coupon = Get(f, "yhmcode");
		bool yhm = kind == "appleYHM";
		if (kind.StartsWith("verify")) return new Dictionary<string, object> { ["result"] = 0 };
		if (kind != "alipay" && kind != "weixin" && kind != "apple" && !yhm) return null;
		Account a = accounts.Find(x => x.Sid == Get(f, "sid"));
		if (a == null) return PayFail("用户不存在");
		if (yhm && !coupons.Contains(coupon)) return new Dictionary<string, object> { ["result"] = 2 };
		if (!yhm && y != "6" && y != "12" && y != "36") return PayFail("购买时长有误");
		string no = "SZ" + DateTime.Now.ToString("yyyyMMddHHmmss") + (++nextOrder).ToString("D4");
		Dictionary<string, object> r = new Dictionary<string, object> { ["result"] = 1, ["orderInfo"] = no };
		if (yhm) r["yhmcode"] = coupon;
		if (kind == "alipay") r["orderInfo"] = "out_trade_no=\"" + no + "\"&subject=\"SZ01 " + y + "个月\"&body=\"sid=" + a.Sid + "\"&months=\"" + y + "\"";
		if (kind != "weixin") return r;
		Dictionary<string, string> w = new Dictionary<string, string> { ["appid"] = "wx00standin", ["extdata"] = a.Sid + "|" + y, ["package"] = "Sign=WXPay",
			["partnerid"] = "1900000000", ["prepayid"] = "wx" + no, ["noncestr"] = Digits(16), ["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString() };
		w["sign"] = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(string.Join("&", w.Select(kv => kv.Key + "=" + kv.Value)))));
		return new Dictionary<string, object> { ["result"] = 1, ["orderInfoForWeixinObj"] = w };
	}
}
