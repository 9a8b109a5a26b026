using UnityEngine;

public class MenuGeneric : MonoBehaviour
{
	/// <summary>
	/// An option that toggles when its own button is pressed.
	/// </summary>
	public class MenuItem : MonoBehaviour
	{
		public bool isOn;

		void OnButtonPress(GameObject button)
		{
			if (button == gameObject)
			{
				OnOptionToggle(!isOn);
			}
		}

		protected virtual void OnOptionToggle(bool on)
		{
			isOn = on;
		}
	}
}
