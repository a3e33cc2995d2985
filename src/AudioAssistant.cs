using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays sound effects by name and the music of the current screen, and keeps the player's mute
/// choices in PlayerPrefs.
/// </summary>
public class AudioAssistant : MonoBehaviour {

	public static AudioAssistant main;

	[System.Serializable]
	public class Sound {
		public string name;
		public AudioClip[] clips = new AudioClip[0];
	}

	/// <summary>
	/// Effects by name (one clip picked at random); "click" uses click.
	/// </summary>
	public List<Sound> sounds = new List<Sound>();
	/// <summary>
	/// Music by name (its first clip).
	/// </summary>
	public List<Sound> tracks = new List<Sound>();
	public AudioClip[] click = new AudioClip[0];
	public bool muteMusic;
	public bool muteSound;
	public string currentMusic = string.Empty;

	AudioSource music;
	AudioSource effects;

	protected virtual void Awake() {
		main = this;
		music = gameObject.AddComponent<AudioSource>();
		music.loop = true;
		effects = gameObject.AddComponent<AudioSource>();
		muteMusic = PlayerPrefs.GetInt("MuteMusic") == 1;
		muteSound = PlayerPrefs.GetInt("MuteSound") == 1;
		music.mute = muteMusic;
	}

	AudioClip[] Clips(List<Sound> list, string name) {
		foreach (Sound s in list)
			if (s.name == name) return s.clips;
		return new AudioClip[0];
	}

	/// <summary>
	/// A muted effect, or one asked for before any assistant woke, is dropped.
	/// </summary>
	public static void Shot(string clip) {
		if (main == null || main.muteSound) return;
		AudioClip[] clips = clip == "click" ? main.click : main.Clips(main.sounds, clip);
		if (clips.Length > 0) main.effects.PlayOneShot(clips[Random.Range(0, clips.Length)]);
	}

	/// <summary>
	/// The music already playing goes on; another one starts from its beginning.
	/// </summary>
	public void PlayMusic(string name) {
		if (currentMusic == name && music.isPlaying) return;
		currentMusic = name;
		AudioClip[] clips = Clips(tracks, name);
		music.clip = clips.Length > 0 ? clips[0] : null;
		music.Play();
	}

	/// <summary>
	/// With toggle, flips the music mute; the choice is saved either way.
	/// </summary>
	public void MuteMusicButton(bool toggle) {
		if (toggle) muteMusic = !muteMusic;
		music.mute = muteMusic;
		PlayerPrefs.SetInt("MuteMusic", muteMusic ? 1 : 0);
		PlayerPrefs.Save();
	}

	public void MuteSoundButton() {
		muteSound = !muteSound;
		PlayerPrefs.SetInt("MuteSound", muteSound ? 1 : 0);
		PlayerPrefs.Save();
	}
}
