/*
 * Runs a console that prints queued lines one at a time with a voice sound, and records which
 * questions the player has asked. Awake picks the question set; returning from a flashback queues
 * a header and those questions. Update then releases one message per cycle, either after an
 * Animator "speak" trigger or after a one-second delay. ProcessMessage is an empty hook for
 * subclasses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConsoleScreen : MonoBehaviour {
	
	protected const string SATAN_DADDY_PROMPT = "hisfatherpureevil";
	
	public static ConsoleScreen instance;
	
	public Animation fadeAnim;
	public ChatBox console;
	
	protected List<string> messageQueue = new List<string>();
	protected List<string> questionIDs = new List<string>();
	
	[SerializeField] string responseSoundID = "baphomet_voice";
	
	protected bool playingAnim;
	protected Animator anim;
	
	protected bool outputDisabled;
	
	void Awake()
	{
		instance = this;
		questionIDs = GameStrings.SelectBaphometQuestions();
	}
	
	protected virtual void Start()
	{
		anim = GetComponent<Animator>();
	}

	void Update()
	{
		if (PauseMenu.paused) return;
		
		if (messageQueue.Count > 0 && !playingAnim)
		{
			// Only AddMessage clears this flag, so on the Animator path something must call
			// AddMessage after the trigger or the queue stalls.
			playingAnim = true;
			if (anim != null) anim.SetTrigger("speak");
			else StartCoroutine(AddMessageDelayed(1f));
		}
	}
	
	protected void SaveAnswerAndCheckAchievement(string answerKey)
	{
		string savedQuestions = GameData.savedStrings[GameData.SavedStringID.BaphometAskedQuestions];
		// Each new key is stored behind a "|" separator, so the pipe count equals the number of
		// keys saved.
		if (!savedQuestions.Contains(answerKey)) savedQuestions += "|" + answerKey;
		
		GameData.savedStrings[GameData.SavedStringID.BaphometAskedQuestions] = savedQuestions;
		
		int count = 0;
		// Counts separators by deleting one per pass; "|a|b" gives 2.
		while (savedQuestions.Contains("|"))
		{
			count++;
			savedQuestions = savedQuestions.Remove(savedQuestions.IndexOf("|"), 1);
		}
		
		if (ScriptDefines.STEAM_BUILD && AchievementManager.instance)
		{
			// Counts 1, 2, 3 and 5 unlock the four achievements; 4 and counts above 5 unlock
			// nothing.
			switch (count)
			{
                case 1:
                    AchievementManager.instance.UnlockAchievement(AchievementManager.Achievement.ACH_FLASHBACK_1);
                    break;
                case 2:
                    AchievementManager.instance.UnlockAchievement(AchievementManager.Achievement.ACH_FLASHBACK_2);
                    break;
                case 3:
                    AchievementManager.instance.UnlockAchievement(AchievementManager.Achievement.ACH_FLASHBACK_3);
                    break;
                case 5:
                    AchievementManager.instance.UnlockAchievement(AchievementManager.Achievement.ACH_FLASHBACK_4);
                    break;
			}
		}
	}
	
	private IEnumerator AddMessageDelayed(float delay)
	{
		yield return new WaitForSeconds(delay);
		AddMessage();
	}
	
	public virtual void OnFlashbackReturn()
	{
		AudioController.Instance.CrossFadeLoop("hum", 1, .5f, 1);
		fadeAnim.Play("purewhite_fadeout");
		
		messageQueue.Add(">>> NOW YOU MAY ASK 1 OF 3 QUESTIONS:");
		foreach (var questionID in questionIDs)
			messageQueue.Add(Localization.LocalizeText(GameStrings.baphometQuestions[questionID]));
	}
	
	public virtual void ProcessMessage(string message)
	{
		
	}
	
	//the delay between questions is for effect and so 'thud' sound aligns with message appearance
	protected void AddMessage()
	{
		AudioController.Instance.PlaySound(responseSoundID);
		console.AddMessage(messageQueue[0]);
		messageQueue.Remove(messageQueue[0]);
		playingAnim = false;
	}
}
