/*
 * On click, sends this button's serialized language upward through its parent objects as an
 * OnLanguageSelected message.
 */
using UnityEngine;

public class LanguageButton : MonoBehaviour 
{
	[SerializeField] private Localization.Language language;

	private void Start()
	{
		GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClick);
	}
	private void OnClick()
	{
		gameObject.SendMessageUpwards("OnLanguageSelected",language);
	}
}
