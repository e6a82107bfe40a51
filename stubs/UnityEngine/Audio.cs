// Stand-in for the Unity engine: AudioSource and AudioClip; a play logs the clip's name (not Unity's code; written from the game's calls).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Log(clip);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { Log(clip); }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = true; }

		// A muted source plays unheard.
		void Log(AudioClip clip)
		{
			if (!mute)
				Debug.Log("Play: " + (clip != null ? clip.name : "null"));
		}
	}
}
