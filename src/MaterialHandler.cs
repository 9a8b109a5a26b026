using UnityEngine;

/// <summary>
/// The shared colours of the game's effects.
/// </summary>
public class MaterialHandler : MonoBehaviour
{
	public static MaterialHandler instance;

	public Color continueBlock = new Color(0.3f, 1f, 0.45f);
	public Color lightRed1 = new Color(1f, 0.75f, 0.75f);
	public Color lightRed2 = new Color(1f, 0.5f, 0.5f);
	public Color lightBlue = new Color(0.6f, 0.8f, 1f);
	public Color red = new Color(1f, 0f, 0f);
	// RedBlueEffect's clones: 0 blue, 1 red.
	public Color[] allColors = { new Color(0f, 0.6f, 1f, 0.6f), new Color(1f, 0f, 0.2f, 0.6f) };

	void Awake()
	{
		instance = this;
	}
}
