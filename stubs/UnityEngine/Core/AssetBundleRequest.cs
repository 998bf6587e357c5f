// Stand-in for Unity's AssetBundleRequest (UnityEngine), for running the game off-engine: the asset is read at
// once, so the request is done when made.
namespace UnityEngine
{
	public sealed class AssetBundleRequest : AsyncOperation
	{
		readonly Object mAsset;

		internal AssetBundleRequest(Object iAsset) : base(true) { mAsset = iAsset; }

		public Object asset { get { return mAsset; } }
	}
}
