// Stand-in for Unity's Texture (UnityEngine), for running the game off-engine: keeps its values, draws nothing.
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int mWidth, mHeight;

		public virtual int width { get { return mWidth; } set { mWidth = value; } }
		public virtual int height { get { return mHeight; } set { mHeight = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}
}
