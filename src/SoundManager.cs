/*
 * Holds the sound clips and plays them: effects as one-shots that may overlap, music as the
 * looping intro track that can pause and resume.
 */
using UnityEngine;

/// <summary>
/// Effects play through one AudioSource and music through another; Awake adds both.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public AudioClip bombDrop;
	public AudioClip missileHitTarget;
	public AudioClip bombExp;
	public AudioClip coin;
	public AudioClip heartSound;
	public AudioClip hoverboardCrash;
	public AudioClip guiButton;
	public AudioClip introMusic;
	public AudioClip[] hoverboardMove;

	AudioSource _effects;
	AudioSource _music;

	/// <summary>
	/// Runs before Game.Start calls MuteEffects and MuteMusic, so both sources exist by then.
	/// </summary>
	void Awake()
	{
		_effects = gameObject.AddComponent<AudioSource>();
		_music = gameObject.AddComponent<AudioSource>();
		_music.loop = true;
	}

	public void Play(AudioClip clip, float volume = 1f)
	{
		_effects.PlayOneShot(clip, volume);
	}

	public void PlayIntroMusic()
	{
		_music.clip = introMusic;
		_music.Play();
	}

	public void PauseMusic()
	{
		_music.Pause();
	}

	public void ResumeMusic()
	{
		_music.UnPause();
	}

	public void MuteEffects(bool mute)
	{
		_effects.mute = mute;
	}

	public void MuteMusic(bool mute)
	{
		// Mute silences the source without stopping it, so unmuting music carries on mid-track.
		_music.mute = mute;
	}
}
