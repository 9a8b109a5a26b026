using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the looping track, and sounds loaded as BGM, on the object's first AudioSource and
/// one-shot effects on a second. Clips come from Resources/Sounds and are kept by name once loaded.
/// </summary>
public class AudioController : MonoBehaviour
{
	public static AudioController Instance;

	private const float FADE_OUT_TIME = 1f;

	private AudioSource loop;
	private AudioSource effects;
	private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
	private List<string> bgm = new List<string>();
	private Coroutine fade;

	void Awake()
	{
		// The first controller survives scene loads; later copies remove themselves.
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);

		loop = GetComponent<AudioSource>();
		effects = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Loads one clip a frame and sends the fraction loaded to the receiver after each.
	/// </summary>
	public IEnumerator LoadSoundAsync(GameObject receiver, string progressMessage, List<string> sfxNames, List<string> bgmNames)
	{
		List<string> names = new List<string>(sfxNames);
		names.AddRange(bgmNames);
		bgm.AddRange(bgmNames);
		if (names.Count == 0) receiver.SendMessage(progressMessage, 1f);
		for (int i = 0; i < names.Count; i++)
		{
			GetClip(names[i]);
			receiver.SendMessage(progressMessage, (i + 1f) / names.Count);
			yield return null;
		}
	}

	private AudioClip GetClip(string id)
	{
		AudioClip clip;
		if (!clips.TryGetValue(id, out clip))
		{
			clip = Resources.Load<AudioClip>("Sounds/" + id);
			clips[id] = clip;
		}
		return clip;
	}

	public void PlaySound(string id)
	{
		PlaySoundWithPitch(id, 1f, 1f);
	}

	public void PlaySoundWithPitch(string id, float pitch, float volume)
	{
		if (bgm.Contains(id))
		{
			// A music track plays once on the loop's source, replacing the loop.
			StartFade(null);
			loop.clip = GetClip(id);
			loop.pitch = pitch;
			loop.volume = volume;
			loop.loop = false;
			loop.Play();
			return;
		}
		effects.pitch = pitch;
		effects.PlayOneShot(GetClip(id), volume);
	}

	/// <summary>
	/// Fades the playing loop out over the first half of fadeTime, then the new loop in over the
	/// second half.
	/// </summary>
	public void CrossFadeLoop(string id, float volume, float fadeTime, float pitch)
	{
		StartFade(Fade(GetClip(id), volume, fadeTime / 2f, pitch));
	}

	public void FadeOutLoop()
	{
		StartFade(Fade(null, 0f, FADE_OUT_TIME, 1f));
	}

	public void StopLoop()
	{
		StartFade(null);
		loop.Stop();
	}

	public void PauseLoop()
	{
		loop.Pause();
	}

	public void ResumeLoop()
	{
		loop.UnPause();
	}

	private void StartFade(IEnumerator routine)
	{
		if (fade != null) StopCoroutine(fade);
		fade = routine == null ? null : StartCoroutine(routine);
	}

	// Unscaled time, so fades run while the game is paused.
	private IEnumerator Fade(AudioClip next, float volume, float halfTime, float pitch)
	{
		float start = loop.volume;
		if (loop.isPlaying)
		{
			for (float t = 0f; t < halfTime; t += Time.unscaledDeltaTime)
			{
				loop.volume = Mathf.Lerp(start, 0f, t / halfTime);
				yield return null;
			}
		}
		loop.Stop();
		if (next == null) yield break;

		loop.clip = next;
		loop.pitch = pitch;
		loop.loop = true;
		loop.volume = 0f;
		loop.Play();
		for (float t = 0f; t < halfTime; t += Time.unscaledDeltaTime)
		{
			loop.volume = Mathf.Lerp(0f, volume, t / halfTime);
			yield return null;
		}
		loop.volume = volume;
	}
}
