// Stand-in for the Unity engine: AudioSource, AudioClip and the Microphone device (reads the WAV named by MICROPHONE_WAV).
using System;
using System.IO;
using System.Text;

namespace UnityEngine {
public class AudioSource : Behaviour {
	public AudioClip clip;
	public bool mute;
	public void Play() { } // no sound device here
}

public class AudioClip : Object {
	internal float[] data;
	public int samples { get; private set; }
	public int channels { get; private set; }
	public int frequency { get; private set; }
	internal AudioClip(float[] data, int frequency) { this.data = data; samples = data.Length; channels = 1; this.frequency = frequency; }

	public bool GetData(float[] data, int offsetSamples) {
		int o = offsetSamples * channels;
		Array.Copy(this.data, o, data, 0, Math.Max(0, Math.Min(data.Length, this.data.Length - o)));
		return true;
	}
}

public static class Microphone {
	internal static double until = -1;
	static double from;
	static AudioClip recording;
	static string Wav => Environment.GetEnvironmentVariable("MICROPHONE_WAV");
	public static string[] devices => File.Exists(Wav) ? new[] { "Microphone stand-in" } : new string[0];

	public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) {
		if (devices.Length == 0) return null;
		var b = File.ReadAllBytes(Wav);
		int ch = 1, off = 0, len = 0;
		for (int p = 12; p + 8 <= b.Length; ) {
			var id = Encoding.ASCII.GetString(b, p, 4);
			int size = BitConverter.ToInt32(b, p + 4);
			if (id == "fmt ") ch = BitConverter.ToInt16(b, p + 10);
			if (id == "data") { off = p + 8; len = Math.Min(size, b.Length - off); break; }
			p += 8 + size + (size & 1);
		}
		int n = lengthSec * frequency, have = len / (2 * ch);
		var d = new float[n];
		for (int i = 0; i < n && i < have; i++) d[i] = BitConverter.ToInt16(b, off + i * ch * 2) / 32768f;
		from = EngineHost.t;
		until = from + lengthSec;
		return recording = new AudioClip(d, frequency) { name = "Microphone" };
	}
	// A device leaves silent what it never recorded: the samples past the stop.
	public static void End(string deviceName) {
		if (IsRecording(deviceName)) {
			int n = (int)((EngineHost.t - from) * recording.frequency);
			Array.Clear(recording.data, n, recording.data.Length - n);
		}
		until = -1;
	}
	public static bool IsRecording(string deviceName) => EngineHost.t < until;
}
}
