public enum ePlatform
{
	/// <summary>
	/// Values are implicit from 0. Append new devices after iPadUnknow so existing numbers stay the
	/// same.
	/// </summary>
	Web,
	Android,
	IOS,
	iPad1,         // iPad1 or iPad1 mini
	iPad2,         // iPad2, iPad2 Wifi, iPad2 GSM, iPad2 CDMA, iPad2 mini
	iPad3Gen,      // iPad3 or iPad4
	iPhone5,       // iPhone5
	iphone5C,      // 5C
	iphone5S,      // 5S
	iPhone4S,
	iPhone4,
	iPhone3GS,
	iPhone3G,
	iPodTouch3Gen,
	iPodTouch4Gen,
	iPadUnknow
}
