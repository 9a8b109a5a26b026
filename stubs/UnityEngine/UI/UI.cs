// Stands in for UnityEngine.UI: Button, Slider, Toggle, Text, Image (state and events only; nothing is drawn).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Slider : MonoBehaviour
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		public bool wholeNumbers { get; set; }
		float m_Value;
		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers) v = Mathf.Round(v);
				if (v == m_Value) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Toggle : MonoBehaviour
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		bool m_IsOn;
		public bool isOn
		{
			get { return m_IsOn; }
			set { if (value == m_IsOn) return; m_IsOn = value; onValueChanged.Invoke(value); }
		}
	}

	public class Text : MonoBehaviour
	{
		public string text { get; set; } = "";
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite { get; set; }
	}
}
