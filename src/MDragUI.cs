using UnityEngine;

/// <summary>
/// Keeps a scrolling list light: only the rows in view are turned on. The owner fills
/// mDragPanel (the scrolling panel) and mDragContentAy (one drag content per row; a row whose
/// content is disabled is not in use and stays off), and sets mDownLimit, the lowest scroll
/// position, from mUpLimit. mDragPanelRang is the panel's clip rect (centre x, centre y, width,
/// height) while the list is at its top.
/// </summary>
public class MDragUI : MonoBehaviour
{
	public UIDraggablePanel mDragPanel;

	public UIDragPanelContents[] mDragContentAy = new UIDragPanelContents[0];

	/// <summary>
	/// Scroll position (panel local y) of the list's top.
	/// </summary>
	public float mUpLimit;

	/// <summary>
	/// Scroll position (panel local y) of the list's bottom.
	/// </summary>
	public float mDownLimit;

	public Vector4 mDragPanelRang;

	Vector3 mTopPos;
	Vector3 mLastPos;
	bool mIsSet = false;

	void Start()
	{
		if (!mIsSet && mDragPanel != null)
		{
			TakeTop();
		}
	}

	void Update()
	{
		if (!mIsSet || mDragPanel == null)
		{
			return;
		}
		Vector3 aPos = mDragPanel.transform.localPosition;
		if (aPos == mLastPos)
		{
			return;
		}
		// While the list springs back past either end, the rows keep their last state.
		if (aPos.y < mUpLimit || aPos.y > mDownLimit)
		{
			return;
		}
		RangeShow();
	}

	/// <summary>
	/// Takes the panel's present place as the list's top, takes the clip rect from the panel when
	/// none was given, and shows the rows in view.
	/// </summary>
	public void AutoSet()
	{
		TakeTop();
		if (mDragPanelRang.z <= 0f || mDragPanelRang.w <= 0f)
		{
			UIPanel aPanel = mDragPanel.GetComponent<UIPanel>();
			if (aPanel != null)
			{
				mDragPanelRang = aPanel.clipRange;
			}
		}
		RangeShow();
	}

	void TakeTop()
	{
		mIsSet = true;
		mTopPos = mDragPanel.transform.localPosition;
		mUpLimit = mTopPos.y;
		if (mDownLimit < mUpLimit)
		{
			mDownLimit = mUpLimit;
		}
	}

	/// <summary>
	/// Turns on the rows in use that lie in the clip rect and turns off all others. Without a clip
	/// rect every row in use is on.
	/// </summary>
	public void RangeShow()
	{
		if (mDragPanel == null)
		{
			return;
		}
		Transform aPanelTrans = mDragPanel.transform;
		mLastPos = aPanelTrans.localPosition;
		// The panel moves under a fixed clip, so in the panel's own space the rect moves the other
		// way.
		Vector3 aShift = mLastPos - mTopPos;
		bool aClip = mDragPanelRang.z > 0f && mDragPanelRang.w > 0f;
		float aMinX = mDragPanelRang.x - aShift.x - mDragPanelRang.z * 0.5f;
		float aMaxX = mDragPanelRang.x - aShift.x + mDragPanelRang.z * 0.5f;
		float aMinY = mDragPanelRang.y - aShift.y - mDragPanelRang.w * 0.5f;
		float aMaxY = mDragPanelRang.y - aShift.y + mDragPanelRang.w * 0.5f;
		for (int i = 0; i < mDragContentAy.Length; i++)
		{
			UIDragPanelContents aContent = mDragContentAy[i];
			if (aContent == null)
			{
				continue;
			}
			bool aShow = aContent.enabled;
			if (aShow && aClip)
			{
				Vector3 aLocal = aPanelTrans.InverseTransformPoint(aContent.transform.position);
				aShow = aLocal.x >= aMinX && aLocal.x <= aMaxX && aLocal.y >= aMinY && aLocal.y <= aMaxY;
			}
			if (aContent.gameObject.activeSelf != aShow)
			{
				aContent.gameObject.SetActive(aShow);
			}
		}
	}
}
