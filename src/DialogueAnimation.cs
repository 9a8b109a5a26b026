using UnityEngine;

/// <summary>
/// A speaker's face: shows the idle sprite, and alternates the two talk sprites while the
/// TypedText beside it (under the same parent) is typing.
/// </summary>
public class DialogueAnimation : MonoBehaviour
{
	[SerializeField] private Sprite idleSprite, talkSprite1, talkSprite2;
	[SerializeField] private float talkFrameTime = 0.1f;

	private TypedText speaker;
	private float timer;

	void Start()
	{
		speaker = transform.parent.GetComponentInChildren<TypedText>(true);
	}

	void Update()
	{
		Sprite shown = idleSprite;
		if (speaker.typing)
		{
			timer += Time.deltaTime;
			shown = timer % (2f * talkFrameTime) < talkFrameTime ? talkSprite1 : talkSprite2;
		}
		else
		{
			timer = 0f;
		}
		GetComponent<SpriteRenderer>().sprite = shown;
	}

	public void ChangeSprites(Sprite idle, Sprite talk1, Sprite talk2)
	{
		idleSprite = idle;
		talkSprite1 = talk1;
		talkSprite2 = talk2;
	}
}
