/*
 * Exposes a SpriteRenderer's colour and sprite through PIVisibleElement's PColor, looking the
 * renderer up on every access.
 */
using UnityEngine;

public class PISpriteRenderer : PIVisibleElement
{
	public override Color PColor
	{
		get { return GetComponent<SpriteRenderer>().color; }
		set { GetComponent<SpriteRenderer>().color = value; }
	}

	public Sprite PSprite
	{
		get { return GetComponent<SpriteRenderer>().sprite; }
		set { GetComponent<SpriteRenderer>().sprite = value; }
	}
}
