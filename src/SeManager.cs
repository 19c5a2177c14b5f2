/*
 * Lazily creates a single SeManager on a new GameObject and caches one AudioSource per
 * sound-effect name, loaded from Resources under Audio/SE/. AudioSet must run before Play or Stop
 * for a key; the PlayImmediately methods do both.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeManager : MonoBehaviour
{
	private static SeManager _mInstance = null;
	private Dictionary<string, AudioSource> _audioPool = new Dictionary<string, AudioSource>();

	/// <summary>
	/// インスタンス
	/// </summary>
	public static SeManager Instance {
		get
		{
			if (_mInstance == null) {
				GameObject obj = new GameObject("SeManager");
				_mInstance = obj.AddComponent<SeManager>();
			}
			return _mInstance;
		}
	}

	public void AudioSet(string keyName) {
		if (!_audioPool.ContainsKey(keyName)) {
			var clip = Resources.Load("Audio/SE/" + keyName) as AudioClip;
			if(clip != null) {
				var newAud = this.gameObject.AddComponent<AudioSource>();
				newAud.clip = clip;
				_audioPool.Add(keyName, newAud);
			}
		}
	}

	public void Play(string audioKey, bool isLoop = false, bool isAwake = false) {
		// If AudioSet found no clip, nothing was added to the pool, so this lookup throws
		// KeyNotFoundException.
		var src = _audioPool[audioKey];
		src.loop = isLoop;
		src.playOnAwake = isAwake;
		src.Play();
	}

	public void Stop(string key) {
		_audioPool[key].Stop();
	}

	public void PlayImmediately(string key) {
		AudioSet(key);
		Play(key);
	}

	public void PlayImmediatelyLoop(string key) {
		AudioSet(key);
		Play(key, true);
	}
}
