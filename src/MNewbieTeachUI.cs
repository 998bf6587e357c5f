using UnityEngine;
using System.Collections;

/// <summary>
/// Tutorial overlay. A step sets what to show, then calls ShowTeach:
/// - the teacher ("Teacher", at mShowPos) says the talk of mStep page by page; a tap on the talk
///   (or anywhere, with bUseTeacherFullMask) turns the page, and after the last page the talk
///   ends: OnTeachFinish runs, and the overlay hides when bUnShowWhenFinish is set;
/// - the finger ("Finger", pointing mFingerDir, see SetFingerPos) shows where to tap;
/// - the mask ("Mask", at mMaskPos scaled mMaskScale, its hole over the part to tap; the whole
///   screen with bMaskFullScreen) darkens the rest;
/// - a drag arrow ("Allow_1".."Allow_3", or "Allow" for -1; ShowAllowIdx, at mAllowPos) shows a
///   drag of the first battle.
/// The show flags go back to their defaults (teacher shown, the rest hidden) after each ShowTeach,
/// so a step only sets what it changes.
/// The talk of step s, page p is UI text 240000 + 10 * s + p, for the pages the text table has.
/// </summary>
public class MNewbieTeachUI : MonoBehaviour
{
	public enum FingerDir
	{
		FingerDown,
		FingerLeft,
		FingerUp
	}

	/// <summary>
	/// The talks of the tutorial, in its order.
	/// </summary>
	public enum TeachStringAyStep
	{
		// The first talk (before the name page) sets no step of its own: it is the starting value.
		PlayerName_Step_1,
		PlayerName_Step_2,
		SelectMainSoldier,
		Lobby_WaitToBattleStep_1,
		Lobby_WaitToBattleStep_2,
		Lobby_WaitToBattleStep_3,
		War_Step_1,
		War_Step_2,
		War_Step_3,
		War_Step_4,
		Reward1,
		Reward2,
		Lobby_Step_Run2_1,
		Lobby_Step_Run2_2,
		War_Step_Run2_1,
		War_Step_Run2_1_1,
		War_Step_Run2_2,
		War_Step_Run2_3,
		Lobby_R3_1,
		Lobby_R3_2,
		Lobby_R3_3,
		Lobby_R3_4
	}

	const int cTeachTextBase = 240000;
	const int cTeachPageMax = 10;
	/// <summary>
	/// Text of the small talk bubble shown over the battle board.
	/// </summary>
	const int cSmallTalkTextID = 240999;
	const float cAnimTime = 0.3f;

	public TeachStringAyStep mStep;
	public TOnEvent OnTeachFinish;
	public bool bUnShowWhenFinish;
	public bool bShowAnimUse = true;
	public bool bUnShowAnimUse = true;
	public bool bShowTeacher = true;
	/// <summary>
	/// Shows the finger; set while a step runs, it shows or hides the finger at once.
	/// </summary>
	public bool bShowFinger
	{
		get { return _bShowFinger; }
		set
		{
			_bShowFinger = value;
			if (mFinger != null && gameObject.activeSelf)
			{
				mFinger.SetActive(value);
			}
		}
	}
	bool _bShowFinger;
	public bool bShowMask;
	public bool bMaskFullScreen;
	public bool bUseTeacherFullMask;
	public Vector3 mShowPos;
	public Vector3 mMaskPos;
	public Vector3 mMaskScale = Vector3.one;
	public FingerDir mFingerDir;
	public Vector3 mAllowPos;
	public int ShowAllowIdx;

	GameObject mTeacher;
	TextMesh mTeachWord;
	GameObject mFinger;
	GameObject mMask;
	GameObject mMaskHole;
	GameObject mFullMask;
	GameObject[] mAllowAy;
	GameObject mSmallTalk;

	Vector3 mFingerPos;
	float mFingerTime;
	string[] mPageAy = new string[0];
	int mPageIdx;
	bool mTalking;

	public void Init()
	{
		mTeacher = this.FindChild("Teacher").gameObject;
		mTeachWord = this.GetComponent<TextMesh>("Teacher/Word");
		TDynamicTextManager.Self.AddFont(mTeachWord);
		// A tap on the talk turns the page.
		BoxCollider aTalkBox = mTeacher.AddComponent<BoxCollider>();
		aTalkBox.size = new Vector3(600f, 250f, 1f);
		UIButtonMessage aTalkBtn = mTeacher.AddComponent<UIButtonMessage>();
		aTalkBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aTalkBtn.target = gameObject;
		aTalkBtn.functionName = "NextEvent";

		mFinger = this.FindChild("Finger").gameObject;
		mMask = this.FindChild("Mask").gameObject;
		mMaskHole = this.FindChild("Mask/Hole").gameObject;

		// The full-screen catcher takes every tap while the teacher talks with bUseTeacherFullMask.
		mFullMask = new GameObject("FullMask");
		this.AddChild(mFullMask);
		mFullMask.LocalScale(Vector3.one);
		mFullMask.LocalPostion(new Vector3(0f, 0f, -800f));
		BoxCollider aFullBox = mFullMask.AddComponent<BoxCollider>();
		aFullBox.size = new Vector3(2000f, 3000f, 1f);
		UIButtonMessage aFullBtn = mFullMask.AddComponent<UIButtonMessage>();
		aFullBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aFullBtn.target = gameObject;
		aFullBtn.functionName = "NextEvent";

		mAllowAy = new GameObject[4];
		mAllowAy[0] = this.FindChild("Allow").gameObject;
		for (int i = 1; i < mAllowAy.Length; i++)
		{
			mAllowAy[i] = this.FindChild("Allow_" + i).gameObject;
		}
		HideAll();
		ResetShowFlag();
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	void Update()
	{
		// The finger bobs towards where it points.
		if (mFinger != null && mFinger.activeSelf)
		{
			mFingerTime += Time.deltaTime;
			float aOffset = Mathf.Abs(Mathf.Sin(mFingerTime * 6f)) * 15f;
			Vector3 aDir;
			switch (mFingerDir)
			{
				case FingerDir.FingerLeft: aDir = new Vector3(-1f, 0f, 0f); break;
				case FingerDir.FingerUp: aDir = new Vector3(0f, 1f, 0f); break;
				default: aDir = new Vector3(0f, -1f, 0f); break;
			}
			mFinger.transform.localPosition = mFingerPos - aDir * aOffset;
		}
	}

	#region show
	/// <summary>
	/// Shows what the step set, starting its talk on the first page.
	/// </summary>
	public IEnumerator ShowTeach()
	{
		gameObject.SetActive(true);

		// Talk
		mPageAy = GetPageAy(mStep);
		mPageIdx = 0;
		mTalking = bShowTeacher && mPageAy.Length > 0;
		mTeacher.SetActive(mTalking);
		mFullMask.SetActive(mTalking && bUseTeacherFullMask);
		if (mTalking)
		{
			mTeachWord.text = mPageAy[0];
		}

		// Finger
		mFinger.SetActive(_bShowFinger);
		mFinger.transform.localEulerAngles = new Vector3(0f, 0f, GetFingerAngle(mFingerDir));

		// Mask
		mMask.SetActive(bShowMask);
		if (bShowMask)
		{
			if (bMaskFullScreen)
			{
				mMask.LocalPostion(new Vector3(0f, 0f, -100f));
				mMaskHole.SetActive(false);
			}
			else
			{
				mMask.LocalPostion(mMaskPos);
				mMaskHole.SetActive(true);
			}
			mMask.LocalScale(mMaskScale);
		}

		// Drag arrow
		for (int i = 0; i < mAllowAy.Length; i++)
		{
			mAllowAy[i].SetActive(false);
		}
		int aAllow = ShowAllowIdx < 0 ? 0 : ShowAllowIdx;
		if (ShowAllowIdx != 0 && aAllow < mAllowAy.Length)
		{
			mAllowAy[aAllow].SetActive(true);
			mAllowAy[aAllow].LocalPostion(mAllowPos);
		}

		// The teacher slides in from below, or appears at once.
		if (mTalking && bShowAnimUse)
		{
			Vector3 aFrom = mShowPos + new Vector3(0f, -600f, 0f);
			float aTime = 0f;
			while (aTime < cAnimTime)
			{
				aTime += Time.deltaTime;
				mTeacher.LocalPostion(Vector3.Lerp(aFrom, mShowPos, Mathf.Clamp01(aTime / cAnimTime)));
				yield return null;
			}
		}
		mTeacher.LocalPostion(mShowPos);
		ResetShowFlag();
	}

	/// <summary>
	/// The flags each step starts from.
	/// </summary>
	void ResetShowFlag()
	{
		bShowTeacher = true;
		_bShowFinger = false;
		bShowMask = false;
		bMaskFullScreen = false;
		bUseTeacherFullMask = false;
		bShowAnimUse = true;
		ShowAllowIdx = 0;
	}

	static float GetFingerAngle(FingerDir iDir)
	{
		switch (iDir)
		{
			case FingerDir.FingerLeft: return 270f;
			case FingerDir.FingerUp: return 180f;
			default: return 0f;
		}
	}

	/// <summary>
	/// The pages of a talk: the UI texts 240000 + 10 * step + page that the table has.
	/// </summary>
	static string[] GetPageAy(TeachStringAyStep iStep)
	{
		System.Collections.Generic.List<string> aList = new System.Collections.Generic.List<string>();
		for (int i = 0; i < cTeachPageMax; i++)
		{
			int aID = cTeachTextBase + (int)iStep * cTeachPageMax + i;
			string aText = TUITextManager.Self.GetUIText(aID);
			// The table answers "#id" for a text it does not have: the talk ends before it.
			if (aText == "#" + aID.ToString())
			{
				break;
			}
			aList.Add(aText);
		}
		return aList.ToArray();
	}

	/// <summary>
	/// Places the finger (local to the overlay) and restarts its bobbing.
	/// </summary>
	public void SetFingerPos(Vector3 iPos)
	{
		mFingerPos = iPos;
		mFingerTime = 0f;
		mFinger.LocalPostion(iPos);
	}
	#endregion

	#region talk
	/// <summary>
	/// Turns the page; after the last one the talk ends.
	/// </summary>
	void NextEvent()
	{
		if (!mTalking)
		{
			return;
		}
		mPageIdx++;
		if (mPageIdx < mPageAy.Length)
		{
			mTeachWord.text = mPageAy[mPageIdx];
			return;
		}
		mTalking = false;
		mFullMask.SetActive(false);
		if (bUnShowWhenFinish)
		{
			if (bUnShowAnimUse)
			{
				StartCoroutine(UnShowTeach());
			}
			else
			{
				UnShowNoviceTeachWithoutAnim();
			}
		}
		else
		{
			mTeacher.SetActive(false);
		}
		// Taken before running, since the step it starts sets its own.
		TOnEvent aFinish = OnTeachFinish;
		OnTeachFinish = null;
		if (aFinish != null)
		{
			aFinish();
		}
	}

	IEnumerator UnShowTeach()
	{
		Vector3 aTo = mShowPos + new Vector3(0f, -600f, 0f);
		float aTime = 0f;
		while (aTime < cAnimTime)
		{
			aTime += Time.deltaTime;
			mTeacher.LocalPostion(Vector3.Lerp(mShowPos, aTo, Mathf.Clamp01(aTime / cAnimTime)));
			yield return null;
		}
		UnShowNoviceTeachWithoutAnim();
	}

	/// <summary>
	/// Hides the whole overlay at once.
	/// </summary>
	public void UnShowNoviceTeachWithoutAnim()
	{
		mTalking = false;
		HideAll();
		gameObject.SetActive(false);
	}

	void HideAll()
	{
		mTeacher.SetActive(false);
		mFinger.SetActive(false);
		mMask.SetActive(false);
		mFullMask.SetActive(false);
		for (int i = 0; i < mAllowAy.Length; i++)
		{
			mAllowAy[i].SetActive(false);
		}
	}
	#endregion

	#region small talk
	/// <summary>
	/// Builds the small talk bubble from the overlay's "SmallTalk" template.
	/// </summary>
	public IEnumerator CreateSmallTalkFrame()
	{
		if (mSmallTalk == null)
		{
			mSmallTalk = GBuild.BuildGameObject(this.FindChild("SmallTalk").gameObject);
			mSmallTalk.name = "SmallTalkFrame";
			this.AddChild(mSmallTalk);
			mSmallTalk.LocalScale(Vector3.one);
			TDynamicTextManager.Self.AddFont(mSmallTalk.GetComponent<TextMesh>("Word"));
		}
		mSmallTalk.SetActive(false);
		yield return null;
	}

	/// <summary>
	/// Fills and shows the bubble.
	/// </summary>
	public IEnumerator SetSmallTalkFrame()
	{
		if (mSmallTalk == null)
		{
			yield break;
		}
		mSmallTalk.GetComponent<TextMesh>("Word").text = TUITextManager.Self.GetUIText(cSmallTalkTextID);
		gameObject.SetActive(true);
		mSmallTalk.SetActive(true);
		yield return null;
	}

	public IEnumerator FreeSmallTalkFrame()
	{
		if (mSmallTalk != null)
		{
			Destroy(mSmallTalk);
			mSmallTalk = null;
		}
		yield return null;
	}
	#endregion
}
