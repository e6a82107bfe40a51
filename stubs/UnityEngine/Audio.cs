// Stand-in for the Unity engine: AudioSource and AudioClip; a play logs the clip's name (not Unity's code; written from the game's calls).
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }

		public void Play()
		{
			Log(clip);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { Log(clip); }
		public void Pause() { }
		public void UnPause() { }

		// A muted source plays unheard.
		void Log(AudioClip clip)
		{
			if (!mute)
				Debug.Log("Play: " + (clip != null ? clip.name : "null"));
		}
	}
}
