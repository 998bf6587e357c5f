// Stand-in for Unity's TextAsset (UnityEngine), for running the game off-engine.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		string mText;
		byte[] mBytes;

		internal TextAsset(string iName, byte[] iBytes)
		{
			name = iName;
			mBytes = iBytes ?? new byte[0];
		}

		public string text
		{
			get
			{
				if (mText == null) mText = AssetFiles.DecodeText(mBytes);
				return mText;
			}
		}

		public byte[] bytes { get { return mBytes; } }

		public override string ToString() { return text; }
	}
}
