using UnityEngine;

public class PITextMesh : PIVisibleElement
{
	public override Color PColor
	{
		get { return GetComponent<TextMesh>().color; }
		set { GetComponent<TextMesh>().color = value; }
	}

	/// <summary>
	/// A new text also refreshes the red/blue copies when the object has them.
	/// </summary>
	public string Text
	{
		get { return GetComponent<TextMesh>().text; }
		set
		{
			GetComponent<TextMesh>().text = value;
			if (GetComponent<RedBlueEffect>()) GetComponent<RedBlueEffect>().UpdateEffect();
		}
	}
}
