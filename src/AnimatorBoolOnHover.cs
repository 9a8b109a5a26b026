/*
 * Mirrors hover state into the named Animator bool, setting it when hovering starts and clearing
 * it when hovering stops. Both handlers are private and have no callers here, so they are reached
 * by message name.
 */
using UnityEngine;

[RequireComponent (typeof (GenericButton))]
public class AnimatorBoolOnHover : MonoBehaviour
{
	[SerializeField] private string animatorBool;

	private void OnButtonStartHover()
	{
		GetComponent<Animator>().SetBool(animatorBool,true);
	}

	private void OnButtonStopHover()
	{
		GetComponent<Animator>().SetBool(animatorBool,false);
	}
}
