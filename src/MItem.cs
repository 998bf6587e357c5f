using UnityEngine;

/// <summary>
/// Data carried by a list row or a button, read back by the click handler that gets the row's
/// object: its place in the list (mIdx), the id it stands for (mID), and what the handler needs to
/// know about it.
/// </summary>
public class MItem : MonoBehaviour
{
	/// <summary>
	/// Position of the row in its list.
	/// </summary>
	public int mIdx;

	/// <summary>
	/// Id of what the row stands for (a player, an item, a war...).
	/// </summary>
	public int mID;

	/// <summary>
	/// Kind of the row (e.g. which equipment slot a remove button edits).
	/// </summary>
	public byte mKind;

	/// <summary>
	/// Level or second index of the row (e.g. which prize of a bonus).
	/// </summary>
	public int mLevel;

	/// <summary>
	/// A flag of the row, meaning what its list makes of it.
	/// </summary>
	public bool mIsBool;

	/// <summary>
	/// The row is picked in a multiple choice.
	/// </summary>
	public bool mIsChosen;

	/// <summary>
	/// The row is the list's remove button rather than an item.
	/// </summary>
	public bool mIsRemove;

	/// <summary>
	/// Name of the method a menu button runs, or a text the row carries.
	/// </summary>
	public string mFuntionName = string.Empty;

	/// <summary>
	/// Lobby state a menu button leads to.
	/// </summary>
	public eLobby mLobbyState;
}
