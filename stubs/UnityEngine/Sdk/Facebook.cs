// Stand-in for the Prime31 Facebook plug-in for Android (FacebookAndroid, FacebookManager, Facebook, FacebookSessionDefaultAudience),
// for running the game off-engine. There is no Facebook here: logging in opens a session for a user of its own, whose id
// is made from this machine, and graph requests are answered from that user's small in-memory profile.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using P31RestKit;
using Prime31;
using UnityEngine;

namespace P31RestKit
{
	public enum HTTPVerb
	{
		GET,
		POST,
		PUT,
		DELETE,
	}
}

public enum FacebookSessionDefaultAudience
{
	None,
	OnlyMe,
	Friends,
	Everyone,
}

public sealed class FacebookManager : AbstractManager
{
	public static event Action sessionOpenedEvent;
	public static event Action<P31Error> loginFailedEvent;
	public static event Action reauthorizationSucceededEvent;
	public static event Action<P31Error> reauthorizationFailedEvent;

	internal static void RaiseSessionOpened() { Answer<FacebookManager>(() => { if (sessionOpenedEvent != null) sessionOpenedEvent(); }); }
	internal static void RaiseLoginFailed(P31Error iError) { Answer<FacebookManager>(() => { if (loginFailedEvent != null) loginFailedEvent(iError); }); }
	internal static void RaiseReauthorizationSucceeded() { Answer<FacebookManager>(() => { if (reauthorizationSucceededEvent != null) reauthorizationSucceededEvent(); }); }
	internal static void RaiseReauthorizationFailed(P31Error iError) { Answer<FacebookManager>(() => { if (reauthorizationFailedEvent != null) reauthorizationFailedEvent(iError); }); }

	internal static void Complete(Action<string, object> iHandler, string iError, object iResult)
	{
		if (iHandler == null) return;
		Answer<FacebookManager>(() => iHandler(iError, iResult));
	}
}

public static class FacebookAndroid
{
	static bool sInited;
	// the open session: its token and permissions (null when logged out)
	static string sAccessToken;
	static readonly List<string> sPermissions = new List<string>();

	public static void init(bool printDebug)
	{
		sInited = true;
	}

	// Opens a session for this machine's user; FacebookManager.sessionOpenedEvent follows.
	public static void login()
	{
		if (!sInited)
		{
			FacebookManager.RaiseLoginFailed(new P31Error("Facebook has not been initialized", "com.facebook.sdk", 1));
			return;
		}
		sAccessToken = FacebookProfile.NewAccessToken();
		sPermissions.Clear();
		sPermissions.Add("basic_info");
		FacebookManager.RaiseSessionOpened();
	}

	public static void logout()
	{
		sAccessToken = null;
		sPermissions.Clear();
	}

	public static bool isSessionValid() { return sAccessToken != null; }

	public static string getAccessToken() { return sAccessToken ?? string.Empty; }

	internal static bool HasPermission(string iPermission) { return sAccessToken != null && sPermissions.Contains(iPermission); }

	// Grants the publish permissions to the open session.
	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
	{
		if (sAccessToken == null)
		{
			FacebookManager.RaiseReauthorizationFailed(new P31Error("Session: an attempt was made to reauthorize a session that has a pending request", "com.facebook.sdk", 2));
			return;
		}
		// Permissions are added at once without asking the user, where Facebook shows its
		// permission dialog before granting them.
		foreach (string p in permissions)
			if (!sPermissions.Contains(p)) sPermissions.Add(p);
		FacebookManager.RaiseReauthorizationSucceeded();
	}
}

// The logged-in user: an id made from this machine, a name, and the posts made in this run.
internal static class FacebookProfile
{
	static string sUserId;
	static int sNextToken;
	internal static readonly List<object> sPosts = new List<object>();

	internal static string UserId
	{
		get
		{
			if (sUserId == null)
			{
				byte[] aHash = SHA256.HashData(Encoding.UTF8.GetBytes("facebook:" + SystemInfo.deviceUniqueIdentifier));
				ulong aNumber = BitConverter.ToUInt64(aHash, 0) % 900000000000000UL + 100000000000000UL;
				sUserId = aNumber.ToString();
			}
			return sUserId;
		}
	}

	internal static string NewAccessToken()
	{
		sNextToken++;
		byte[] aHash = SHA256.HashData(Encoding.UTF8.GetBytes("token:" + UserId + ":" + sNextToken + ":" + DateTime.UtcNow.Ticks));
		return "CAA" + Convert.ToHexString(aHash).Substring(0, 40);
	}

	internal static Dictionary<string, object> Me()
	{
		Dictionary<string, object> aMe = new Dictionary<string, object>();
		aMe["id"] = UserId;
		aMe["name"] = "Player " + UserId.Substring(UserId.Length - 4);
		aMe["first_name"] = "Player";
		aMe["last_name"] = UserId.Substring(UserId.Length - 4);
		return aMe;
	}
}

public sealed class Facebook
{
	static Facebook sInstance;

	public static Facebook instance
	{
		get
		{
			if (sInstance == null) sInstance = new Facebook();
			return sInstance;
		}
	}

	// Answers "me", "me/friends" and "me/feed" (GET, and POST to add a post) for the logged-in user.
	public void graphRequest(string graphPath, HTTPVerb httpMethod, Dictionary<string, object> parameters, Action<string, object> completionHandler)
	{
		if (!FacebookAndroid.isSessionValid())
		{
			FacebookManager.Complete(completionHandler, "An active access token must be used to query information about the current user.", null);
			return;
		}
		string aPath = (graphPath ?? "").Trim('/');
		Dictionary<string, object> aResult = new Dictionary<string, object>();
		if (aPath == "me" && httpMethod == HTTPVerb.GET)
		{
			FacebookManager.Complete(completionHandler, null, FacebookProfile.Me());
			return;
		}
		if (aPath == "me/friends" && httpMethod == HTTPVerb.GET)
		{
			// The friend list is always empty here, unlike the Graph API, which answers the user's
			// friends.
			aResult["data"] = new List<object>();
			FacebookManager.Complete(completionHandler, null, aResult);
			return;
		}
		if (aPath == "me/feed" && httpMethod == HTTPVerb.GET)
		{
			aResult["data"] = new List<object>(FacebookProfile.sPosts);
			FacebookManager.Complete(completionHandler, null, aResult);
			return;
		}
		if (aPath == "me/feed" && httpMethod == HTTPVerb.POST)
		{
			if (!FacebookAndroid.HasPermission("publish_actions") && !FacebookAndroid.HasPermission("publish_stream"))
			{
				FacebookManager.Complete(completionHandler, "(#200) The user hasn't authorized the application to perform this action", null);
				return;
			}
			Dictionary<string, object> aPost = new Dictionary<string, object>(parameters ?? new Dictionary<string, object>());
			aPost["id"] = FacebookProfile.UserId + "_" + (FacebookProfile.sPosts.Count + 1);
			FacebookProfile.sPosts.Add(aPost);
			aResult["id"] = aPost["id"];
			FacebookManager.Complete(completionHandler, null, aResult);
			return;
		}
		FacebookManager.Complete(completionHandler, "Unsupported request: " + httpMethod + " " + graphPath, null);
	}

	public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
	{
		Dictionary<string, object> aParams = new Dictionary<string, object>();
		aParams["message"] = message;
		aParams["link"] = link;
		aParams["name"] = linkName;
		aParams["picture"] = linkToImage;
		aParams["caption"] = caption;
		graphRequest("me/feed", HTTPVerb.POST, aParams, completionHandler);
	}
}
