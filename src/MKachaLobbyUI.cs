using System.Collections;
using UnityEngine;

/// <summary>
/// Screen of the draw room. The draw kind chosen in the draw menu (MKachaUI.mKind) is drawn with
/// the draw button (06_002); the server's soldier (GMsgStore.mCapsuleToyItem) is shown by the
/// draw cutscene and then on the soldier card (name and stars). The back button leaves the room
/// (MLobbyMap.KachaBackProcess). mDebugUI shows the last draw's raw data on screen.
/// </summary>
public class MKachaLobbyUI : MonoBehaviour
{
	/// <summary>
	/// Shows the last drawn soldier's id, star and level over the room (debug menu switch).
	/// </summary>
	public bool mDebugUI = false;

	private byte mKind;
	private bool mShowing = false;
	private MKachaOpenUI mOpenUI;
	private GameObject mDrawBtn;
	private GameObject mBackBtn;
	private TextMesh mTitle;

	public void Init(MKachaOpenUI iOpenUI)
	{
		mOpenUI = iOpenUI;

		mDrawBtn = SetButton("DrawBtn", "DrawEvent", TUITextManager.Self.GetUIText(100001));
		mBackBtn = SetButton("BackBtn", "BackEvent", TUITextManager.Self.GetUIText(5));

		mTitle = this.GetComponent<TextMesh>("Word_Title");
		TDynamicTextManager.Self.AddFont(mTitle);
		mTitle.text = string.Empty;

		// A tap on the soldier card closes it.
		UIButtonMessage aCardBtn = mOpenUI.gameObject.AddComponent<UIButtonMessage>();
		aCardBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aCardBtn.target = gameObject;
		aCardBtn.functionName = "CloseCardEvent";
		mOpenUI.gameObject.AddComponent<BoxCollider>().size = new Vector3(640f, 300f, 1f);
	}

	GameObject SetButton(string iPath, string iFunctionName, string iText)
	{
		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>(iPath);
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = iFunctionName;
		TextMesh aWord = aBtn.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = iText;
		return aBtn.gameObject;
	}

	public void Free()
	{
		if (GMsgStore.sOnCapsuleToy == new TOnEvent(OnCapsuleToy))
		{
			GMsgStore.sOnCapsuleToy = null;
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// Sets the draw kind of the room (the mID of the draw menu row: 1, 2, 3, 4, 5 or 10, or 100 +
	/// n for card pack n) and shows its name, as the draw menu row shows it.
	/// </summary>
	public void SetKachaKind(byte iKind)
	{
		mKind = iKind;
		mTitle.text = KindName(iKind);
		mShowing = false;
		mOpenUI.UnShow();
		ShowButtons(true);
		GMsgStore.sOnCapsuleToy = OnCapsuleToy;
	}

	static string KindName(byte iKind)
	{
		// Card pack n is drawn as kind 100 + n (MCardPackageUI).
		if (iKind > 100)
		{
			return TUITextManager.Self.GetUIText(200508) + " " + (iKind - 100);
		}
		switch (iKind)
		{
			case 1: return TUITextManager.Self.GetUIText(10053);
			case 2: return TUITextManager.Self.GetUIText(200033);
			case 3: return TUITextManager.Self.GetUIText(200034);
			case 10: return TUITextManager.Self.GetUIText(200772);
		}
		return TUITextManager.Self.GetUIText(200032);
	}

	void ShowButtons(bool iShow)
	{
		mDrawBtn.SetActive(iShow);
		mBackBtn.SetActive(iShow);
	}

	void DrawEvent()
	{
		if (mShowing)
		{
			return;
		}
		GMsgStore.sOnCapsuleToy = OnCapsuleToy;
		GMsgStore.Send_CapsuleToy_Msg(mKind);
	}

	/// <summary>
	/// The server drew a soldier: the buttons hide while the draw cutscene plays, then the card
	/// shows the soldier.
	/// </summary>
	void OnCapsuleToy()
	{
		if (mShowing)
		{
			return;
		}
		mShowing = true;
		ShowButtons(false);
		if (TMainUIManger.Self != null && TMainUIManger.Self.mUI != null)
		{
			TMainUIManger.Self.mUI.PlayerDataInit();
		}
		MGameSys.DoStartCoroutine(PlayDraw(GMsgStore.mCapsuleToyItem));
	}

	IEnumerator PlayDraw(TSaveItem iItem)
	{
		byte aStar = 0;
		string aName = string.Empty;
		if (TFileMonster.Self != null && TFileMonster.Self.mMonster != null && TFileMonster.Self.mMonster.IsHave(iItem.ID))
		{
			TFileMonsterDataC aData = TFileMonster.Self.mMonster.FindData(iItem.ID);
			aStar = aData.STAR;
			aName = TUITextManager.Self.GetUIText(aData.NameID);
		}

		// The better the soldier, the grander the cutscene; the ten-draw kind has its own.
		TCutsceneType aCutscene = TCutsceneType.CY_Kacha_1;
		if (mKind == 10)
		{
			aCutscene = TCutsceneType.CY_Kacha_10;
		}
		else if (aStar >= 5)
		{
			aCutscene = TCutsceneType.CY_Kacha_1_3;
		}
		else if (aStar == 4)
		{
			aCutscene = TCutsceneType.CY_Kacha_1_2;
		}
		if (TCutsceneMgr.Self != null)
		{
			TCutsceneMgr.Self.StartCutscene(aCutscene);
			yield return new WaitForSeconds(TCutsceneMgr.Self.mCutsceneUI.GetTotalTime());
		}

		// The room may have been left while the cutscene played.
		if (this == null)
		{
			yield break;
		}
		mOpenUI.SetName(aName);
		mOpenUI.SetStarCount(aStar);
		mOpenUI.Show();
	}

	void CloseCardEvent()
	{
		if (!mShowing)
		{
			return;
		}
		mShowing = false;
		mOpenUI.UnShow();
		ShowButtons(true);
	}

	void BackEvent()
	{
		if (mShowing)
		{
			return;
		}
		GMsgStore.sOnCapsuleToy = null;
		MGameSys.DoStartCoroutine(MLobbyMap.Self.KachaBackProcess());
	}

	void OnGUI()
	{
		if (!mDebugUI)
		{
			return;
		}
		TSaveItem aItem = GMsgStore.mCapsuleToyItem;
		GUI.Label(new Rect(10, 10, 400, 30), "Kind:" + mKind + " ID:" + aItem.ID + " Lv:" + aItem.Lv + " Mark:" + aItem.Mark);
	}
}
