// Stand-in for UnityEngine.Input (state the host sets; edges per frame), KeyCode, Touch and TouchPhase.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static HashSet<object> held = new HashSet<object>(), now = new HashSet<object>(), last = new HashSet<object>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static string typed = "";
		static bool typedFresh;

		public static Vector3 mousePosition { get; set; }
		/// <summary>
		/// Always zero touches and an empty array here, unlike Unity, which reports the touches
		/// currently on the device.
		/// </summary>
		public static int touchCount => 0;
		public static Touch[] touches => new Touch[0];

		public static string inputString
		{
			get => typed;
			set { typed = value ?? ""; typedFresh = true; }
		}

		public static bool GetKey(KeyCode key) => now.Contains(key);
		public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !last.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && last.Contains(key);
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
		/// <summary>
		/// An undefined button reads as not pressed here, whereas Unity throws an ArgumentException
		/// for a button not set up in the Input Manager.
		/// </summary>
		public static bool GetButton(string buttonName) => now.Contains("button " + buttonName);
		public static bool GetButtonDown(string buttonName) => now.Contains("button " + buttonName) && !last.Contains("button " + buttonName);
		public static bool GetButtonUp(string buttonName) => !now.Contains("button " + buttonName) && last.Contains("button " + buttonName);
		/// <summary>
		/// An axis never set gives 0 here; Unity throws for an axis not set up in the Input
		/// Manager.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

		public static void SetKey(KeyCode key, bool down) => Set(key, down);
		public static void SetMouseButton(int button, bool down) => Set(KeyCode.Mouse0 + button, down);
		public static void SetButton(string buttonName, bool down) => Set("button " + buttonName, down);
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;

		static void Set(object input, bool down)
		{
			if (down) held.Add(input);
			else held.Remove(input);
		}

		internal static void BeginFrame()
		{
			last = now;
			now = new HashSet<object>(held);
			if (!typedFresh) typed = "";
			typedFresh = false;
		}

		internal static void Reset()
		{
			held.Clear();
			now.Clear();
			last.Clear();
			axes.Clear();
			typed = "";
			typedFresh = false;
			mousePosition = Vector3.zero;
		}
	}

	public enum TouchPhase { Began, Ended }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Alpha1 = 49, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, A = 97, D = 100, S = 115, W = 119, Delete = 127, LeftShift = 304, Mouse0 = 323
	}
}
