/*
 * Writes the clip's interleaved samples, after a 44-byte RIFF header, into path plus .wav.
 */
using UnityEngine;
using System.IO;

//把AudioClip保存为16位PCM的wav文件
public static class AudioSave {

	public static void Save(string path, AudioClip clip){
		float[] samples = new float[clip.samples * clip.channels];
		clip.GetData(samples, 0);
		using(BinaryWriter writer = new BinaryWriter(File.Create(path + ".wav"))){
			writer.Write("RIFF".ToCharArray());
			// Counts the bytes after this field: 36 more header bytes plus 2 per sample, so 2000
			// samples give 4036.
			writer.Write(36 + samples.Length * 2);
			writer.Write("WAVEfmt ".ToCharArray());
			writer.Write(16);
			writer.Write((short)1);
			writer.Write((short)clip.channels);
			writer.Write(clip.frequency);
			writer.Write(clip.frequency * clip.channels * 2);
			writer.Write((short)(clip.channels * 2));
			writer.Write((short)16);
			writer.Write("data".ToCharArray());
			writer.Write(samples.Length * 2);
			foreach(float sample in samples){
				// Each sample is clamped, then scaled by 32767, so 1.0 gives 32767 and -1.0 gives
				// -32767.
				writer.Write((short)(Mathf.Clamp(sample, -1f, 1f) * 32767));
			}
		}
	}
}
