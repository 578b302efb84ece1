/*
 * Tests for the microphone recorder, fed from a WAV file whose path is placed in MICROPHONE_WAV.
 * Recorder builds the component with a request component and its MicIcon child.
 * RecordSaveAndUpload checks a timed recording ends by itself, hides the icon, and uploads bytes
 * equal to the cached WAV, then checks a recording stopped after one frame. NoMicrophoneAndSilence
 * covers the no-device toast and a silent clip that opens a help window instead of being cached.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class VoiceTests : GameTest
{
	// What the microphone stand-in hears: a 16-bit PCM WAV, a tone or silence.
	static void Microphone(bool loud)
	{
		string path = Path.Combine(Path.GetTempPath(), "mic-" + loud + ".wav");
		using (BinaryWriter w = new BinaryWriter(File.Create(path)))
		{
			// 11025 samples at 11025 Hz is one second of audio.
			int samples = 11025;
			// RIFF size is the 44-byte header minus 8 plus the data: 36 + 22050 = 22086.
			w.Write("RIFF".ToCharArray()); w.Write(36 + samples * 2); w.Write("WAVEfmt ".ToCharArray());
			// PCM, mono, 11025 Hz, byte rate 11025 × 2 = 22050, block align 2, 16 bits per sample.
			w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(11025); w.Write(22050); w.Write((short)2); w.Write((short)16);
			w.Write("data".ToCharArray()); w.Write(samples * 2);
			for (int i = 0; i < samples; i++)
				w.Write(loud ? (short)(8000 * System.Math.Sin(i * 0.25)) : (short)0);
		}
		System.Environment.SetEnvironmentVariable("MICROPHONE_WAV", path);
	}

	MicphoneContral Recorder()
	{
		GameObject go = new GameObject("Micphone");
		MicphoneContral mic = go.AddComponent<MicphoneContral>();
		mic.dataRequestAPIImp = go.AddComponent<DataRequestBase>();
		mic.micObj = Child<Transform>(go, "MicIcon").gameObject;
		return mic;
	}

	[Fact]
	public void RecordSaveAndUpload()
	{
		Microphone(true);
		Student student = Register();
		MicphoneContral mic = Recorder();
		Assert.Equal(UnityEngine.Microphone.devices[0], mic.defaultDevice);
		mic.OpenMic();
		EngineHost.Frame();
		Assert.True(mic.isRecording);
		Assert.True(mic.micObj.activeSelf);
		EngineHost.RunFor(2.1f);
		Assert.False(mic.isRecording);
		Assert.False(mic.micObj.activeSelf);
		Assert.True(mic.DetectiveVoice());
		Assert.True(mic.DetectiveSound());

		mic.SaveClip("poem1");
		string file = Path.Combine(Application.temporaryCachePath, student.Sid, "Clips", "poem1.wav");
		// Uploads are keyed by the student's Sid and the clip name joined with a slash.
		Run(() => Server.Recordings.ContainsKey(student.Sid + "/poem1"));
		Assert.Equal(File.ReadAllBytes(file), Server.Recordings[student.Sid + "/poem1"]);

		mic.StartRecord(5);
		EngineHost.Frame();
		mic.StopRecord();
		EngineHost.Frame();
		Assert.False(mic.isRecording);
		// Stopped after one frame: what is saved and uploaded is silent after the stop.
		mic.SaveClip("poem3");
		Run(() => Server.Recordings.ContainsKey(student.Sid + "/poem3"));
		byte[] wav = Server.Recordings[student.Sid + "/poem3"];
		int last = 0;
		// Skips the 44-byte header and keeps the index of the last nonzero sample.
		for (int i = 44; i < wav.Length; i += 2)
			if (System.BitConverter.ToInt16(wav, i) != 0) last = (i - 44) / 2;
		// The last sound must fall within 5% of a second, 0.05 × 11025 ≈ 551 samples.
		Assert.InRange(last, 1, 0.05 * 11025);
	}

	[Fact]
	public void NoMicrophoneAndSilence()
	{
		MicphoneContral mic = Recorder();
		Assert.Empty(mic.devices);
		mic.OpenMic();
		Assert.Null(mic.clip);
		Assert.Equal("没有麦克风，不能录音了。", Toast());

		Microphone(false);
		Student student = Register();
		mic = Recorder();
		// With this off the icon is expected to stay active after recording ends.
		mic.hideNotRecord = false;
		mic.StartRecord(1);
		EngineHost.RunFor(1.1f);
		Assert.False(mic.isRecording);
		Assert.True(mic.micObj.activeSelf);
		Assert.False(mic.DetectiveSound());
		Assert.Equal(950f, mic.minSound);
		mic.SaveClip("poem2");
		Assert.NotNull(GameObject.Find("NoVoiceHelpWindow(Clone)"));
		Assert.False(File.Exists(Path.Combine(Application.temporaryCachePath, student.Sid, "Clips", "poem2.wav")));
	}
}
