using System.Collections.Generic;

/// <summary>
/// Table rows kept in order of their id, found by id with a binary search. Items(i) walks them in
/// id order; FindData of an id not there gives an empty row (a stage of the limited war table is no row
/// of the war table, yet the battle reads its war row).
/// </summary>
public class TSortMgr<T> where T : new()
{
	List<int> mIDAy = new List<int>();
	List<T> mDataAy = new List<T>();

	public int Count
	{
		get { return mDataAy.Count; }
	}

	/// <summary>
	/// Puts iData in under iID; gives its place, or -1 when the id is already there (the row is
	/// then not added).
	/// </summary>
	public int Add(int iID, T iData)
	{
		int aIdx = mIDAy.BinarySearch(iID);
		if (aIdx >= 0)
		{
			return -1;
		}
		aIdx = ~aIdx;
		mIDAy.Insert(aIdx, iID);
		mDataAy.Insert(aIdx, iData);
		return aIdx;
	}

	/// <summary>
	/// The place of iID in id order, or -1.
	/// </summary>
	public int SerchListIndex(int iID)
	{
		int aIdx = mIDAy.BinarySearch(iID);
		return aIdx >= 0 ? aIdx : -1;
	}

	public bool IsHave(int iID)
	{
		return mIDAy.BinarySearch(iID) >= 0;
	}

	public T FindData(int iID)
	{
		int aIdx = mIDAy.BinarySearch(iID);
		return aIdx >= 0 ? mDataAy[aIdx] : new T();
	}

	/// <summary>
	/// The row at place iIdx in id order.
	/// </summary>
	public T Items(int iIdx)
	{
		return mDataAy[iIdx];
	}
}
