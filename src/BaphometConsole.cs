using UnityEngine;

/// <summary>
/// The console's answering side: after each flashback the player may pick one offered question,
/// by its number or by typing it.
/// </summary>
public class BaphometConsole : ConsoleScreen
{
	private bool questionsOffered;

	public override void OnFlashbackReturn()
	{
		base.OnFlashbackReturn();
		questionsOffered = true;
	}

	public override void ProcessMessage(string message)
	{
		if (!questionsOffered) return;

		string typed = message.Replace(">>", string.Empty).Trim().ToLower();
		for (int i = 0; i < questionIDs.Count; i++)
		{
			string question = Localization.LocalizeText(GameStrings.baphometQuestions[questionIDs[i]]).ToLower().Trim('?', '¿', ' ');
			if (typed == (i + 1).ToString() || typed.Contains(question))
			{
				questionsOffered = false;
				messageQueue.Add(">>> " + GameStrings.baphometAnswers[questionIDs[i]]);
				SaveAnswerAndCheckAchievement(questionIDs[i]);
				return;
			}
		}
	}
}
