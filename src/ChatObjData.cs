using UnityEngine;

/// <summary>
/// One talk row of the chat window: the row object and its parts, and what it shows now (who
/// spoke, in which channel, the item or winner a system notice names). bNull marks a row that
/// holds no message yet.
/// </summary>
public struct ChatObjData
{
	public GameObject ChatObj;
	public TextMesh Speaker;
	public TextMesh ChatStr;
	public UISlicedSprite Background;
	public UISlicedSprite PlusIcon;
	public UIEventListener PrivateChatEvent;
	public UIEventListener PrivateChatEventSys;
	public UIEventListener HandleFriendEvent;
	public bool bNull;
	public eChatChannel Kind;
	public uint ManID;
	public ushort HeadPicID;
	public ushort ItemID;
	public byte Mark;
	public string PlayerName;
	public string Winner;
}
