using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using P31RestKit;

/// <summary>
/// The game's Facebook calls: the signed-in user's id and name, and the friend list.
/// </summary>
public class FacebookFun : MonoBehaviour
{
	public static FacebookFun Self = null;

	public sFBFriendData mSelfData;

	public sFBFriendData[] mFriendData = new sFBFriendData[0];

	private string mAccessToken = string.Empty;

	void Awake()
	{
		Self = this;
	}

	public void SetAccessToken(string iToken)
	{
		mAccessToken = iToken;
	}

	public string GetAccessToken
	{
		get { return mAccessToken; }
	}

	/// <summary>
	/// Fills mSelfData from "me"; on an error the uid stays empty.
	/// </summary>
	public IEnumerator GetSelfInfo()
	{
		bool aDone = false;
		mSelfData = new sFBFriendData();
		Facebook.instance.graphRequest("me", HTTPVerb.GET, null, (iError, iResult) =>
		{
			Dictionary<string, object> aData = iResult as Dictionary<string, object>;
			if (iError == null && aData != null)
				mSelfData = ToFriend(aData);
			aDone = true;
		});
		while (!aDone)
			yield return null;
	}

	/// <summary>
	/// Fills mFriendData from "me/friends"; on an error the list is empty.
	/// </summary>
	public IEnumerator GetAppFriends()
	{
		bool aDone = false;
		List<sFBFriendData> aList = new List<sFBFriendData>();
		Facebook.instance.graphRequest("me/friends", HTTPVerb.GET, null, (iError, iResult) =>
		{
			Dictionary<string, object> aData = iResult as Dictionary<string, object>;
			if (iError == null && aData != null && aData.ContainsKey("data"))
			{
				foreach (object aFriend in (IEnumerable)aData["data"])
				{
					if (aFriend is Dictionary<string, object>)
						aList.Add(ToFriend((Dictionary<string, object>)aFriend));
				}
			}
			aDone = true;
		});
		while (!aDone)
			yield return null;
		mFriendData = aList.ToArray();
	}

	private static sFBFriendData ToFriend(Dictionary<string, object> iData)
	{
		sFBFriendData aFriend = new sFBFriendData();
		object aValue;
		if (iData.TryGetValue("id", out aValue)) aFriend.Uid = aValue.ToString();
		if (iData.TryGetValue("name", out aValue)) aFriend.Name = aValue.ToString();
		return aFriend;
	}
}
