// Stand-in for Unity's TextMesh, Font, TextAnchor, TextAlignment and FontStyle (UnityEngine), for running the game
// off-engine: the text and its settings are kept (the host's dump shows the text); nothing is drawn.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8,
	}

	public enum TextAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2,
	}

	public enum FontStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldAndItalic = 3,
	}

	public sealed class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }

		public Material material { get; set; }
	}

	// Drawn by the MeshRenderer beside it, which comes with it.
	[RequireComponent(typeof(MeshRenderer))]
	public sealed class TextMesh : Component
	{
		string mText = "";

		public string text { get { return mText; } set { mText = value ?? ""; } }
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; } = FontStyle.Normal;
		public float characterSize { get; set; } = 1f;
		public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
		public TextAlignment alignment { get; set; } = TextAlignment.Left;
		public Color color { get; set; } = Color.white;
	}
}
