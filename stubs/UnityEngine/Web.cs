// Stand-in for the Unity engine: WWW and WWWForm, real HTTP through HttpClient on a background task.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine {
public class WWW : IDisposable {
	static readonly HttpClient http = new HttpClient();
	readonly CancellationTokenSource cts = new CancellationTokenSource();
	volatile bool done;
	volatile float prog;
	public bool isDone => done;
	public float progress => prog;
	public string error { get; private set; }
	public byte[] bytes { get; private set; } = new byte[0];
	public string text => Encoding.UTF8.GetString(bytes);

	public WWW(string url) : this(url, null) { }
	public WWW(string url, WWWForm form) {
		Task.Run(async () => {
			try {
				using var req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = form?.Content() };
				using var res = await http.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, cts.Token);
				var len = res.Content.Headers.ContentLength;
				using var s = await res.Content.ReadAsStreamAsync(cts.Token);
				var ms = new MemoryStream();
				var buf = new byte[16384];
				int n;
				while ((n = await s.ReadAsync(buf, cts.Token)) > 0) {
					ms.Write(buf, 0, n);
					if (len > 0) prog = Math.Min(1f, (float)ms.Length / len.Value);
				}
				bytes = ms.ToArray();
				if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
			} catch (Exception e) { error = e.Message; }
			prog = 1f;
			done = true;
		});
	}
	public void Dispose() => cts.Cancel();
}

public class WWWForm {
	readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
	readonly List<(string f, byte[] d, string n, string m)> files = new List<(string, byte[], string, string)>();
	public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) => files.Add((fieldName, contents, fileName, mimeType));

	internal HttpContent Content() {
		if (files.Count == 0) return new FormUrlEncodedContent(fields);
		var m = new MultipartFormDataContent();
		foreach (var p in fields) m.Add(new StringContent(p.Value ?? ""), p.Key);
		foreach (var f in files) {
			var b = new ByteArrayContent(f.d);
			b.Headers.ContentType = MediaTypeHeaderValue.Parse(f.m ?? "application/octet-stream");
			m.Add(b, f.f, f.n ?? "file.dat");
		}
		return m;
	}
}
}
