// Stands in for UnityEngine's settings and utility statics: PlayerPrefs (in memory), Screen, Resolution, QualitySettings, Cursor, LayerMask, Debug, Gizmos, SystemLanguage, RuntimePlatform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory for the process only, whereas Unity's PlayerPrefs persist between runs.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public struct Resolution
	{
		public int width;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static bool fullScreen;
		/// <summary>
		/// Mirrors Screen.width; in windowed mode Unity's currentResolution reports the desktop's
		/// resolution instead.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = width }; } }
		/// <summary>
		/// Takes effect at once here; Unity applies the change at the end of the frame.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; fullScreen = fullscreen; }
	}

	public static class QualitySettings
	{
		public static string[] names = { "Low", "Normal", "High" };
		static int level = 1;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, names.Length - 1); }
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	public struct LayerMask
	{
		// Unity's built-in layers, and the game's own "back" (the background layer RedBlueEffect puts at 9).
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "back" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
	}

	public static class Debug
	{
		public static void Log(object message) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	// The languages the game's Localization matches by name, and one it does not.
	public enum SystemLanguage { Danish, Dutch, English, French, German, Italian, Japanese, Polish, Portuguese, Russian, Spanish, Turkish }

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
}
