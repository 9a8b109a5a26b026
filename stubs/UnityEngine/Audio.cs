// Stands in for UnityEngine.AudioSource and AudioListener (state only; nothing is heard).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		public float time { get; set; }
		public List<AudioClip> playedClips = new List<AudioClip>();
		bool paused;

		public void Play() { isPlaying = true; paused = false; time = 0f; playedClips.Add(clip); }
		public void Stop() { isPlaying = false; paused = false; time = 0f; }
		public void Pause() { paused = isPlaying || paused; isPlaying = false; }
		public void UnPause() { if (paused) isPlaying = true; paused = false; }
		/// <summary>
		/// Only records the clip; volumeScale is ignored here, where Unity scales that clip's
		/// loudness by it.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { playedClips.Add(clip); }

		protected internal override void EngineFrame(float deltaTime)
		{
			if (isPlaying) time += Time.unscaledDeltaTime * pitch;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}
}
