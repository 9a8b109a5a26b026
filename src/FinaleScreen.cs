/*
 * Drives the finale from the music track's playback position. Each frame, Update turns the audio
 * time into normalizedProgress and fires one-shot events at fixed thresholds, each guarded by its
 * own bool or by the screenCrackProgress counter. The events activate pony groups, start
 * coroutines that play dialogue sequences and move UberSatan and ZombieLouey, crack the screen,
 * start soul spawning, fade out and load the next scene. Each dialogue coroutine lowers the shared
 * AudioSource volume to 0.45 and restores it to 1 afterwards. Other scripts reach this object
 * through the static instance to call OnSoulLost and OnLoueyDestroyed, and to read
 * normalizedProgress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FinaleScreen : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it holds whichever FinaleScreen awoke last.
	/// </summary>
	public static FinaleScreen instance;

	[SerializeField] private Pony mainPony;

	[Header("Game Elements")]
	[SerializeField] private FileSpawner fileSpawner;
	[SerializeField] private UberSatan uberSatan;
	private bool uberSatanEntered;
	private bool uberSatanExited;
	[SerializeField] private ZombieLouey zombieLouey;
	private bool zombieLoueyEntered;
	[SerializeField] private GameObject deletingEnemies;
	private bool deletingEnemiesStarted;

	[Header("HUD")]
	[SerializeField] private Transform progressBar;
	[SerializeField] private float progressBarMaxLength;
	[SerializeField] private PITextMesh progressText;
	[SerializeField] private PITextMesh soulsLostText;
	[SerializeField] private FinalePonies finalePonies;

	[Header("Secondary Ponies")]
	[SerializeField] private List<FollowingPony> followerPonies;
	[SerializeField] private BackgroundPonies bgPonies;
	private bool bgPoniesSpawned;
	[SerializeField] private GameObject midgroundPonies;
	private bool midgroundPoniesSpawned;
	[SerializeField] private GameObject foregroundPonies;
	private bool foregroundPoniesSpawned;
	[SerializeField] private GameObject flyingPonies;
	private bool flyingPoniesSpawned;
	[SerializeField] private GameObject midgroundFlyingPonies;
	private bool midFlyingPoniesSpawned;

	[Header("Progress Effects")]
	[SerializeField] private ParticleSystem rainParticles;
	private bool rainParticlesEnabled;
	[SerializeField] private List<Sprite> screenCrackSprites;
	/// <summary>
	/// Number of cracks applied so far, from 0 to 4. It is also the 1-based index into
	/// screenCrackSprites, so that list needs at least four sprites.
	/// </summary>
	private int screenCrackProgress;
	[SerializeField] private SpriteRenderer screen;
	[SerializeField] private Animation fadeScreen;
	private bool fadeOutStarted;

	[SerializeField] private SoulSpawner soulSpawner;
	private bool soulSpawningStarted;

	[Header("Background Elements")]
	[SerializeField] private List<GameObject> scrollingHills;
	private bool hillsTexturesSwapped;

	public float normalizedProgress;
	/// <summary>
	/// Progress is the audio time divided by this value, so 167.45 s of playback gives 0.5.
	/// </summary>
	private float TRACK_LENGTH_SECONDS = 334.9f;
	/// <summary>
	/// Start calls OnSoulLost once, which brings the count to 0 and writes the first text.
	/// </summary>
	private int soulsLost = -1; //counter starts low for the proper number

	// Use this for initialization
	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start()
	{
		// Shows the starting count of 0 on the HUD.
		OnSoulLost();

		StartCoroutine(IntroSequence());
	}

	private IEnumerator IntroSequence()
	{
		//drop the main pony into the scene
		yield return new WaitForEndOfFrame();

		yield return new WaitForSeconds(0.1f);

		mainPony.DropFrom(1.2f);
		mainPony.MoveToXPosition(-5.7f, 17.75f);

		int i = 0;
		foreach(FollowingPony p in followerPonies)
		{
			// Earlier followers drop from higher up. With three followers, i = 0 drops from 4.2
			// and i = 2 from 2.2, and their target x values are -16.2, -12.8 and -9.4.
			p.DropFrom(1.2f + (followerPonies.Count - i) * 1.0f);
			p.MoveToXPosition(-16.2f + i * 3.4f, 17.75f);
			i++;
		}

		//snap song forward
		Time.timeScale = 0.5f;
		// WaitForSeconds uses scaled time, so at half speed this wait lasts about 1.7 real
		// seconds.
		yield return new WaitForSeconds(0.85f);
		Time.timeScale = 1.0f;
	}

	private IEnumerator UberSatanEntranceSequence()
	{
		// The lowered volume holds until the dialogue finishes and is restored at the end of the
		// coroutine.
		AudioController.Instance.GetComponent<AudioSource>().volume = 0.45f;
		//ponies comment on uber satan's arrival
		yield return StartCoroutine(GetComponent<DesignTools.DialogueSequencer>().DoSequence(0));

		uberSatan.gameObject.SetActive(true);
		uberSatan.transform.position = new Vector2(55f, 4f);
		uberSatan.MoveToPosition(new Vector2(0f, 4f), 2.25f);

		AudioController.Instance.PlaySound("heavy_swoosh");

		AudioController.Instance.GetComponent<AudioSource>().volume = 1f;
	}

	private IEnumerator SummonLoueySequence()
	{
		AudioController.Instance.GetComponent<AudioSource>().volume = 0.45f;

		// Freezes UberSatan's attack picking during the dialogue. LoueyDestroyedSequence or
		// LoueyExitSequence clears it again.
		uberSatan.stopStateChanging = true;

		if(uberSatan.currentGrounds != UberSatan.FinaleGrounds.Midground)
		{
			uberSatan.SwitchGrounds(UberSatan.FinaleGrounds.Midground);
		}

		//ponies comment on uber satan's summoning -> ask him if he can summon louey
		yield return StartCoroutine(GetComponent<DesignTools.DialogueSequencer>().DoSequence(2));

		uberSatan.MoveToPosition(new Vector2(30f, 4f), 2.25f);
		AudioController.Instance.PlaySound("heavy_swoosh");

		yield return new WaitForSeconds(0.5f);

		zombieLouey.gameObject.SetActive(true);
		// Louey starts offscreen at x -30, keeps its current y, and walks to x 0.
		zombieLouey.transform.position = new Vector2(-30f, zombieLouey.transform.position.y);
		zombieLouey.MoveToPosition(new Vector2(0f, zombieLouey.transform.position.y));

		//wait for louey to enter (could also wait for player message)
		yield return StartCoroutine(GetComponent<DesignTools.DialogueSequencer>().DoSequence(3));

		AudioController.Instance.GetComponent<AudioSource>().volume = 1f;
	}

	private IEnumerator LoueyDestroyedSequence()
	{
		AudioController.Instance.GetComponent<AudioSource>().volume = 0.45f;

		//uber satan freaks out
		yield return StartCoroutine(GetComponent<DesignTools.DialogueSequencer>().DoSequence(4));

		uberSatan.MoveToPosition(new Vector2(0f, 4f), 2.25f);
		AudioController.Instance.PlaySound("heavy_swoosh");

		AudioController.Instance.GetComponent<AudioSource>().volume = 1f;

		yield return new WaitForSeconds(0.5f);
		uberSatan.stopStateChanging = false;
	}

	private IEnumerator LoueyExitSequence()
	{
		AudioController.Instance.GetComponent<AudioSource>().volume = 0.45f;

		//uber satan says alright fine
		yield return StartCoroutine(GetComponent<DesignTools.DialogueSequencer>().DoSequence(5));
		ScreenEffects.instance.Flash();
		Destroy(zombieLouey.gameObject);

		uberSatan.MoveToPosition(new Vector2(0f, 4f), 2.25f);
		AudioController.Instance.PlaySound("heavy_swoosh");

		AudioController.Instance.GetComponent<AudioSource>().volume = 1f;

		yield return new WaitForSeconds(0.5f);
		uberSatan.stopStateChanging = false;
	}

	private IEnumerator UberSatanExitSequence()
	{
		AudioController.Instance.GetComponent<AudioSource>().volume = 0.45f;

		uberSatan.stopStateChanging = true;
		if(uberSatan.currentGrounds != UberSatan.FinaleGrounds.Midground)
		{
			uberSatan.SwitchGrounds(UberSatan.FinaleGrounds.Midground);
		}

		yield return StartCoroutine(GetComponent<DesignTools.DialogueSequencer>().DoSequence(1));

		uberSatan.MoveToPosition(new Vector2(30f, 4f), 2.25f);
		AudioController.Instance.PlaySound("heavy_swoosh");

		AudioController.Instance.GetComponent<AudioSource>().volume = 1f;

		if(uberSatan != null)
		{
			// The delay leaves time for the move toward x 30 to play before the object is removed.
			Destroy(uberSatan.gameObject, 5f);
		}
	}

	public void OnSoulLost()
	{
		soulsLost++;
		// For example, a count of 3 gives "3 " followed by the localized " SOULS LOST" text.
		soulsLostText.Text = soulsLost.ToString() + " " + Localization.LocalizeText(" SOULS LOST", false);
	}

	public void OnLoueyDestroyed()
	{
		StartCoroutine(LoueyDestroyedSequence());
	}

	private void OnPonyCollision(GameObject col)
	{
		//if player is colliding with enemy, reset the finale ponies
		if(col.name.Contains("Enemy"))
		{
			finalePonies.ResetMainPony(Pony.instance.gameObject);
		}
	}

	// Update is called once per frame
	void Update()
	{
		// While paused, progress and every event stay frozen.
		if(PauseMenu.paused)
			return;

		// If the track is not playing, the last computed progress is kept.
		if(AudioController.Instance.GetComponent<AudioSource>().isPlaying)
		{
			normalizedProgress = AudioController.Instance.GetComponent<AudioSource>().time / TRACK_LENGTH_SECONDS;
		}

		// The bar shrinks as the track plays: at progress 0.25 its x scale is 0.75 times
		// progressBarMaxLength.
		progressBar.transform.localScale = new Vector2(progressBarMaxLength * (1 - normalizedProgress), progressBar.transform.localScale.y);
		// Progress is shown as a percentage with two decimals, so 0.5 shows as "50.00".
		progressText.Text = Localization.LocalizeText("FULL SYSTEM DUMP -", false) + " " + (100f * normalizedProgress).ToString("0.00") + Localization.LocalizeText("% COMPLETE", false);

		if(normalizedProgress > 0.027f && !midgroundPoniesSpawned)
		{
			midgroundPoniesSpawned = true;
			midgroundPonies.SetActive(true);
		}

		if(normalizedProgress > 0.04f && !bgPoniesSpawned)
		{
			bgPoniesSpawned = true;
			bgPonies.ActivatePonies();
		}

		if(normalizedProgress > 0.105f && !foregroundPoniesSpawned)
		{
			foregroundPoniesSpawned = true;
			foregroundPonies.SetActive(true);
		}

		if(normalizedProgress > 0.115f && !midFlyingPoniesSpawned)
		{
			midFlyingPoniesSpawned = true;
			midgroundFlyingPonies.SetActive(true);
		}

		if(normalizedProgress > 0.115f && !flyingPoniesSpawned)
		{
			flyingPoniesSpawned = true;
			flyingPonies.SetActive(true);
		}

		if(normalizedProgress > 0.156f && !deletingEnemiesStarted)
		{
			deletingEnemiesStarted = true;
			deletingEnemies.SetActive(true);

			//glitch effect to show hud is glitching
			ScreenEffects.instance.Glitch(0.25f, true);
		}

		// At 0.275 of the track, about 92 seconds in.
		if(normalizedProgress > 0.275f && !uberSatanEntered)
		{
			uberSatanEntered = true;
			StartCoroutine(UberSatanEntranceSequence());
		}

		if(normalizedProgress > 0.5115f && !rainParticlesEnabled)
		{
			ScreenEffects.instance.QuickFlash();
			rainParticlesEnabled = true;
			rainParticles.Play();
		}

		if(normalizedProgress > 0.535f && !zombieLoueyEntered)
		{
			zombieLoueyEntered = true;
			StartCoroutine(SummonLoueySequence());
		}

		// Each crack stage requires the previous counter value, so the cracks always apply in
		// order. If progress jumps past 0.85 in one frame, both of the first two stages fire in
		// that frame.
		if(normalizedProgress > 0.8f && screenCrackProgress == 0)
		{
			screenCrackProgress ++;
			StartCoroutine(ScreenCrackSequence());
		}

		// Louey is destroyed in LoueyExitSequence after its dialogue, and the null check stops
		// this block from running again once that happens.
		if(normalizedProgress > 0.82f && zombieLouey != null && !zombieLouey.disabled)
		{
			zombieLouey.Disable();
			StartCoroutine(LoueyExitSequence());
		}

		if(normalizedProgress > 0.85f && screenCrackProgress == 1)
		{
			screenCrackProgress ++;
			StartCoroutine(ScreenCrackSequence());
		}

		if(normalizedProgress > 0.875f && !hillsTexturesSwapped)
		{
			hillsTexturesSwapped = true;

			// The hills are swapped and the glitch shown only when the language is English. The
			// flag is set either way, so the check runs only once.
			if(Localization.CurrentLanguage == Localization.Language.English)
			{
				GameObject.Find("world_hills1").SetActive(false);
				GameObject.Find("world_hills2").SetActive(false);
				GameObject.Find("missingtexture1").GetComponent<SpriteRenderer>().enabled = true;
				GameObject.Find("missingtexture2").GetComponent<SpriteRenderer>().enabled = true;

				ScreenEffects.instance.Glitch(0.2f, true);
			}
		}

		if(normalizedProgress > 0.9f && screenCrackProgress == 2)
		{
			screenCrackProgress ++;
			StartCoroutine(ScreenCrackSequence());
		}

		// Skipped if UberSatan is already dying or destroyed, for example after laser damage
		// killed him past 0.85 progress.
		if(normalizedProgress > 0.905f && uberSatan != null && !uberSatan.dying && !uberSatanExited)
		{
			uberSatanExited = true;
			StartCoroutine(UberSatanExitSequence());
		}

		if(normalizedProgress > 0.95f && screenCrackProgress == 3)
		{
			screenCrackProgress ++;
			StartCoroutine(ScreenCrackSequence());
		}

		//stop file spawning a little earlier so any existing ones pass before destinations lost
		if(normalizedProgress > 0.95f)
		{
			fileSpawner.spawnObstacles = false;
		}

		//start souls spawning
		if(normalizedProgress > 0.96f && !soulSpawningStarted)
		{
			soulSpawningStarted = true;
			soulSpawner.StartSpawningSouls();
		}

		if(normalizedProgress > 0.982f && !fadeOutStarted)
		{
			fadeOutStarted = true;
			fadeScreen.Play();
		}

		// At 0.998 of the track, about 334.2 s. Disabling this component stops Update, so the
		// scene change starts only once, while the coroutine keeps running.
		if(normalizedProgress > 0.998f)
		{
			//music is over, story over, end the game
			AudioController.Instance.StopLoop();
			StartCoroutine(WaitThenChangeScenes());
			enabled = false;
		}
	}

	private IEnumerator WaitThenChangeScenes()
	{
		yield return new WaitForSeconds(1.5f);
		// Loads the next scene by name 1.5 seconds after the music stops.
		Application.LoadLevel("game_PART12");
	}

	private IEnumerator ScreenCrackSequence()
	{
		ScreenEffects.instance.Flash();
		// The counter is incremented before this coroutine starts and is read immediately, so the
		// first crack uses sprite 0.
		screen.sprite = screenCrackSprites[screenCrackProgress - 1];

		yield break;
	}

}
