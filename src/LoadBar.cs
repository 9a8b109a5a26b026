using UnityEngine;

public class LoadBar : MonoBehaviour
{
	[SerializeField] private Transform bar;

	/// <summary>
	/// Scales the bar's x to the fraction, clamped to 0..1.
	/// </summary>
	public void ShowPercent(float fraction)
	{
		bar.localScale = new Vector3(Mathf.Clamp01(fraction), bar.localScale.y, bar.localScale.z);
	}
}
