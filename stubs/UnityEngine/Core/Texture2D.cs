// Stand-in for Unity's Texture2D (UnityEngine), for running the game off-engine: keeps its size, draws nothing.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			mWidth = width;
			mHeight = height;
		}

		// From an image file's bytes (PNG/JPEG): the size is read off its header.
		internal static Texture2D FromImage(string iName, byte[] iBytes)
		{
			int w, h;
			AssetFiles.ImageSize(iBytes, out w, out h);
			Texture2D aTex = new Texture2D(w, h);
			aTex.name = iName;
			return aTex;
		}
	}
}
