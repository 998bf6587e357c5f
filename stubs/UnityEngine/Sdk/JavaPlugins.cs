// Stand-in for the Java side of the game's own Android plug-ins (the Daldario store's login), for running the game
// off-engine. There is no store here: a login signs in a member of its own, whose id is made from this device, and tells
// the game as the plug-in does, with UnitySendMessage to the "DaldarioConnector" object.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	internal static class JavaPlugins
	{
		const string cActivity = "com.unity3d.player.UnityPlayer.currentActivity";

		// Answers a call the plug-ins take (iObject is the Java object's name); false for any other call.
		internal static bool Call(string iObject, string iMethod, object[] iArgs)
		{
			if (iObject == cActivity && iMethod == "Login")
			{
				UnitySendMessage("DaldarioConnector", "LoginSuccessEvent", DaldarioMemberId());
				return true;
			}
			return false;
		}

		static string DaldarioMemberId()
		{
			byte[] aHash = SHA256.HashData(Encoding.UTF8.GetBytes("daldario:" + SystemInfo.deviceUniqueIdentifier));
			return (BitConverter.ToUInt64(aHash, 0) % 9000000000UL + 1000000000UL).ToString();
		}

		// As Unity's UnitySendMessage from Java: the method of the named object gets the text; no object, an error.
		static void UnitySendMessage(string iObject, string iMethod, string iText)
		{
			GameObject aGO = GameObject.Find(iObject);
			if (aGO == null)
			{
				Debug.LogError("UnitySendMessage: object " + iObject + " not found");
				return;
			}
			aGO.SendMessage(iMethod, iText);
		}
	}
}
