// Stands in for UnityEngine's renderers, TextMesh and Light (state only; nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		Material m_Material;
		public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	/// <summary>
	/// Empty here, so only the default value exists; Unity's TextAnchor has nine anchors and its
	/// TextAlignment three.
	/// </summary>
	public enum TextAnchor { }

	public enum TextAlignment { }

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public float characterSize { get; set; } = 1f;
		public int fontSize { get; set; }
		public Font font { get; set; }
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
		public float lineSpacing { get; set; } = 1f;
		public bool richText { get; set; } = true;
	}

	public class Light : Behaviour
	{
		public float range { get; set; } = 10f;
		public Color color { get; set; } = Color.white;
	}
}
