/*
 * Keeps one persistent sound instance across scenes and plays clips by type through pooled audio
 * sources; a stored AudioState of 0, the default when unset, means audio is on.
 */
using UnityEngine;
using System;

public class SoundManager : MonoBehaviour {

	#region Singleton instance

	public static SoundManager Instance;

	#endregion

	public SoundsStruct[] Sounds;

	#region Monobehaviour Callbacks

	private void Awake () {

		if(Instance != null) {
			// Any later copy destroys itself, keeping the first.
			DestroyImmediate(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);

		Instance = this;

		CheckAudio();

	}

	#endregion

	#region Audio and Sound methods

	public void ChangeAudioState () {

		int newValue = PlayerPrefs.GetInt("AudioState") == 0 ? 1 : 0;
		PlayerPrefs.SetInt("AudioState", newValue);

		CheckAudio();

	}

	public bool IsAudioActive () => PlayerPrefs.GetInt("AudioState") == 0;

	private void CheckAudio () {
		GetComponent<AudioSource>().enabled = PlayerPrefs.GetInt("AudioState") == 0;
	}

	public void CallSound (SoundsEnum type, Vector3 pos) {

		AudioClip clip = null;
		int position = 0;

		while(clip == null && position < Sounds.Length) {

			if(type.Equals(Sounds[position].type)) {
				clip = Sounds[position].GetClip();
			}

			position++;

		}

		// The loop increments after a match, so stepping back one gives the matching entry's index
		// for its volume.
		position--;

		if(clip != null) {

			AudioSource source = ObjectFactory.Instance.RequestObjectFromPoolCode("Audio").GetComponent<AudioSource>();
			source.transform.position = pos;
			source.clip = clip;
			source.volume = Sounds[position].Volume;
			source.pitch = UnityEngine.Random.Range(.8f, 1.2f);
			source.Play();

		}


	}

	#endregion

}

[System.Serializable]
public struct SoundsStruct {

	public AudioClip[] clips;
	public float Volume;
	public SoundsEnum type;

	public AudioClip GetClip () {

		// The int overload excludes the upper bound, so indices run 0 to Length - 1; needs at
		// least one clip.
		return clips[UnityEngine.Random.Range(0, clips.Length)];

	}
}
