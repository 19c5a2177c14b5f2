using UnityEngine;

public class BgmManager : MonoBehaviour
{
	private static BgmManager _mInstance = null;
	private AudioSource _audioSource = null;

	/// <summary>
	/// インスタンス
	/// </summary>
	public static BgmManager Instance {
		get
		{
			if (_mInstance == null) {
				GameObject obj = new GameObject("BgmManager");
				_mInstance = obj.AddComponent<BgmManager>();
			}
			return _mInstance;
		}
	}

	/// <summary>
	/// The one source every BGM plays on, so a volume set for mute stays when the BGM changes.
	/// </summary>
	public AudioSource CurrentAudioSource {
		get
		{
			if (_audioSource == null) {
				_audioSource = this.gameObject.AddComponent<AudioSource>();
			}
			return _audioSource;
		}
	}

	public void PlayImmediately(string key) {
		var src = CurrentAudioSource;
		src.clip = Resources.Load("Audio/BGM/" + key) as AudioClip;
		src.loop = true;
		src.Play();
	}
}
