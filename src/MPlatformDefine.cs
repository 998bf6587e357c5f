public static partial class MPlatformDefine
{
	static MPlatformDefine()
	{
		MPlatformDefine.mPlatform = ePlatform.Web;
		// This later assignment wins, so mPlatform begins as Android.
		MPlatformDefine.mPlatform = ePlatform.Android;
	}

	public static ePlatform mPlatform;
}
