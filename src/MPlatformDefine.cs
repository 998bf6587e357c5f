public static partial class MPlatformDefine
{
	static MPlatformDefine()
	{
		// The second assignment always wins, so the platform is always Android.
		MPlatformDefine.mPlatform = MPlatformDefine.ePlatform.Web;
		MPlatformDefine.mPlatform = MPlatformDefine.ePlatform.Android;
	}

	public static MPlatformDefine.ePlatform mPlatform;
}
