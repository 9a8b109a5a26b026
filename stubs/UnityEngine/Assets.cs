// Stands in for UnityEngine's asset types: Material, Shader, Sprite, Texture2D, Font, TextAsset, AudioClip.
namespace UnityEngine
{
	public class Material : Object
	{
		public Vector2 mainTextureOffset { get; set; }
	}

	public class Shader : Object { }

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// Pixels are dropped here, whereas Unity keeps them in the texture.
		/// </summary>
		public void SetPixels32(Color32[] colors) { }
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
	}

	public class Font : Object { }

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public class AudioClip : Object { }
}
