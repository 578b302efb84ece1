/*
 * Keeps a list of registered MuteAudioSource components and ignores a second registration of the
 * same one.
 */
using UnityEngine;
using System.Collections.Generic;

public class MuteAudioSourceManager : MonoBehaviour {
	public List<MuteAudioSource> muteAudioSources = new List<MuteAudioSource>();

	public void AddToManager(MuteAudioSource muteAudioSource){
		if(!muteAudioSources.Contains(muteAudioSource)){
			muteAudioSources.Add(muteAudioSource);
		}
	}
}
