using UnityEngine;

/// <summary>
/// Base of the sliding screens. A screen sits at mOrinPos when shown and at HidePos (off to the
/// side) when hidden; its manager sets both after parenting it. Show slides it in, UnShow slides it
/// out and then turns it off, Move slides it anywhere and calls a method by name when it arrives.
/// It also gives the screens the path helpers of Extension without a receiver
/// (FindChild("Frame"), GetComponent&lt;UILabel&gt;(iObj, "Word")...).
/// </summary>
public class MBaseUI : MonoBehaviour
{
	/// <summary>
	/// Local position while shown.
	/// </summary>
	public Vector3 mOrinPos;

	/// <summary>
	/// Local position while hidden.
	/// </summary>
	public Vector3 HidePos;

	/// <summary>
	/// Seconds one slide takes.
	/// </summary>
	protected const float cMoveTime = 0.2f;

	/// <summary>
	/// The place the object was built at is its shown place until the manager says otherwise.
	/// </summary>
	void Awake()
	{
		mOrinPos = transform.localPosition;
	}

	#region 顯示
	/// <summary>
	/// Turns the screen on at HidePos and slides it to mOrinPos.
	/// </summary>
	public virtual void Show()
	{
		SlideIn(null, null);
	}

	/// <summary>
	/// As Show, then sends iFunctionName to iObj once the screen is in place.
	/// </summary>
	public virtual void Show(GameObject iObj, string iFunctionName)
	{
		SlideIn(iObj, iFunctionName);
	}

	void SlideIn(GameObject iObj, string iFunctionName)
	{
		gameObject.SetActive(true);
		transform.localPosition = HidePos;
		Move(iObj, iFunctionName, mOrinPos);
	}

	/// <summary>
	/// Slides the screen to HidePos and turns it off there.
	/// </summary>
	public virtual void UnShow()
	{
		UnShow(false);
	}

	/// <summary>
	/// Slides the screen to HidePos. With iKeepActive it stays on, so it can still get the
	/// messages of the next move (RetrunBack callbacks sent to it).
	/// </summary>
	public void UnShow(bool iKeepActive)
	{
		if (!gameObject.activeInHierarchy)
		{
			RePos();
			if (!iKeepActive)
			{
				gameObject.SetActive(false);
			}
			return;
		}
		if (iKeepActive)
		{
			Move(null, null, HidePos);
		}
		else
		{
			Move(gameObject, "UnShowFinish", HidePos);
		}
	}

	void UnShowFinish()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Slides the screen to iPos (local) over cMoveTime; when it arrives, iFunctionName is sent to
	/// iObj. A null iObj calls nothing.
	/// </summary>
	public void Move(GameObject iObj, string iFunctionName, Vector3 iPos)
	{
		TweenPosition aTween = TweenPosition.Begin(gameObject, cMoveTime, iPos);
		aTween.eventReceiver = iObj;
		aTween.callWhenFinished = iObj == null ? null : iFunctionName;
	}

	/// <summary>
	/// Stops any slide and puts the screen straight at HidePos.
	/// </summary>
	public void RePos()
	{
		TweenPosition aTween = GetComponent<TweenPosition>();
		if (aTween != null)
		{
			aTween.eventReceiver = null;
			aTween.callWhenFinished = null;
			aTween.enabled = false;
		}
		transform.localPosition = HidePos;
	}
	#endregion

	#region 路徑
	public Transform FindChild(string iPath)
	{
		return Extension.FindChild(this, iPath);
	}

	public Transform FindChild(GameObject iObj, string iPath)
	{
		return Extension.FindChild(iObj, iPath);
	}

	public T GetComponent<T>(string iPath) where T : Component
	{
		return Extension.GetComponent<T>(this, iPath);
	}

	public T GetComponent<T>(GameObject iObj, string iPath) where T : Component
	{
		return Extension.GetComponent<T>(iObj, iPath);
	}

	public T GetComponent<T>(Component iObj, string iPath) where T : Component
	{
		return Extension.GetComponent<T>(iObj, iPath);
	}

	public T AddComponent<T>(string iPath) where T : Component
	{
		return Extension.AddComponent<T>(this, iPath);
	}

	public T AddComponent<T>(Component iObj) where T : Component
	{
		return Extension.AddComponent<T>(iObj);
	}

	public T AddComponent<T>(Component iObj, string iPath) where T : Component
	{
		return Extension.AddComponent<T>(iObj, iPath);
	}

	public void AddChild(GameObject iChild)
	{
		Extension.AddChild(this, iChild);
	}

	public void AddChild(Component iParent, GameObject iChild)
	{
		Extension.AddChild(iParent, iChild);
	}

	public void LocalPostion(GameObject iObj, Vector3 iPos)
	{
		Extension.LocalPostion(iObj, iPos);
	}

	public void LocalPostion(Component iObj, Vector3 iPos)
	{
		Extension.LocalPostion(iObj, iPos);
	}

	public void LocalScale(GameObject iObj, Vector3 iScale)
	{
		Extension.LocalScale(iObj, iScale);
	}

	public void LocalScale(Component iObj, Vector3 iScale)
	{
		Extension.LocalScale(iObj, iScale);
	}
	#endregion
}
