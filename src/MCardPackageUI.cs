using System.Collections;
using UnityEngine;

/// <summary>
/// Card pack page of the draw menu: one row per card pack on sale in this build (TCardPackage,
/// packs 1 to 20). A row's draw button takes the player into the draw room with the pack's draw
/// kind (100 + pack number) in the draw mode CardPackage; its detail button opens the pack's
/// content list. The back button returns to the draw menu.
/// </summary>
public class MCardPackageUI : MBaseUI
{
	private const int cPackCount = 20;
	private const int cPackKindBase = 100;
	private const int cRowHeight = 150;

	private UIDraggablePanel mDragPanel;
	private MItem[] mRowAy;
	private TextMesh[] mNameAy;

	public void Init()
	{
		mDragPanel = this.GetComponent<UIDraggablePanel>("Frame");

		mRowAy = new MItem[cPackCount];
		mNameAy = new TextMesh[cPackCount];
		mRowAy[0] = this.AddComponent<MItem>("Frame/Frame");
		SetRowButton(mRowAy[0], "OkBtn", "DrawEvent", TUITextManager.Self.GetUIText(100001));
		SetRowButton(mRowAy[0], "DetailBtn", "LookContentEvent", string.Empty);
		mNameAy[0] = mRowAy[0].GetComponent<TextMesh>("Word_TitleName");
		TDynamicTextManager.Self.AddFont(mNameAy[0]);

		// The rows are clones of the first, one for each pack; the ones not on sale stay hidden.
		for (int i = 1; i < cPackCount; i++)
		{
			mRowAy[i] = GBuild.BuildGameObject(mRowAy[0].gameObject).GetComponent<MItem>();
			mDragPanel.AddChild(mRowAy[i].gameObject);
			mRowAy[i].LocalScale(Vector3.one);
			mNameAy[i] = mRowAy[i].GetComponent<TextMesh>("Word_TitleName");
			TDynamicTextManager.Self.AddFont(mNameAy[i]);
		}
		for (int i = 0; i < cPackCount; i++)
		{
			mRowAy[i].mIdx = i + 1;
			mRowAy[i].gameObject.SetActive(false);
		}
	}

	void SetRowButton(MItem iRow, string iPath, string iFunctionName, string iText)
	{
		UIButtonMessage aBtn = iRow.AddComponent<UIButtonMessage>(iPath);
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = iFunctionName;
		if (iText != string.Empty)
		{
			TextMesh aWord = aBtn.GetComponent<TextMesh>("Word");
			TDynamicTextManager.Self.AddFont(aWord);
			aWord.text = iText;
		}
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Opens the page with a row for each pack on sale in this build, in pack order.
	/// </summary>
	public void ToCardPackage()
	{
		MKachaUI.mKachaMode = eKachaMode.CardPackage;
		int aShown = 0;
		for (int i = 0; i < cPackCount; i++)
		{
			int aPack = i + 1;
			bool aOpen = TCardPackage.Self != null && TCardPackage.Self.GetCardPackage(DefineCenter.sDefineKind, aPack) == 1;
			mRowAy[i].gameObject.SetActive(aOpen);
			if (aOpen)
			{
				mRowAy[i].LocalPostion(new Vector3(0f, -cRowHeight * aShown, 0f));
				mNameAy[i].text = (TUITextManager.Self.GetUIText(200508) + " " + aPack).ToHtmlColor("#FFFF99");
				aShown++;
			}
		}
		mDragPanel.ResetPosition();

		gameObject.SetActive(true);
		TMainUIManger.Self.mUI.mNowUI = this;
		Show();
		TMainUIManger.Self.BackBtn("CardPackageToKacha", gameObject, TUITextManager.Self.GetUIText(200508));
	}

	void CardPackageToKacha()
	{
		UnShow();
		// Coming from the draw room the draw menu may not be built yet.
		if (TKachaManager.Self == null)
		{
			MGameSys.DoStartCoroutine(BuildKacha());
		}
		else
		{
			OpenKacha();
		}
	}

	IEnumerator BuildKacha()
	{
		TConnectManager.Self.Open(true, 1);
		yield return MGameSys.DoStartCoroutine(TKachaContentManager.Init());
		yield return MGameSys.DoStartCoroutine(TKachaManager.Init());
		TConnectManager.Self.Open(false, 1);
		OpenKacha();
	}

	void OpenKacha()
	{
		TKachaManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TKachaManager.Self.mUI.gameObject, "ToKacha");
	}

	void DrawEvent(GameObject iBtn)
	{
		if (!TMainUIManger.Self.mUI.CheckBoxNum())
		{
			return;
		}
		int aPack = iBtn.transform.parent.GetComponent<MItem>().mIdx;
		MKachaUI.mKind = (byte)(cPackKindBase + aPack);
		MKachaUI.mKachaMode = eKachaMode.CardPackage;
		MGameSys.DoStartCoroutine(MLobbyMap.Self.ChangeMap(eMap.Kacha));
		TMainUIManger.Self.mUI.mGreenBar.gameObject.SetActive(false);
		TMainUIManger.sLobbyState = eLobby.None;
		UnShow();
		GMsgCommon.Send_PlayerAction_Msg(StatusIcon.Kacha);
	}

	void LookContentEvent(GameObject iBtn)
	{
		int aPack = iBtn.transform.parent.GetComponent<MItem>().mIdx;
		// Pack_1 follows the two banner modes, so pack n is Banner_2 + n.
		MKachaContenListUI.mKachaContenListMode = (eKachaContentMode)((int)eKachaContentMode.Banner_2 + aPack);
		MGameSys.DoStartCoroutine(OpenContentList());
	}

	IEnumerator OpenContentList()
	{
		if (TKachaContenListManager.Self == null || TKachaContentManager.Self == null)
		{
			TConnectManager.Self.Open(true, 1);
			yield return MGameSys.DoStartCoroutine(TKachaContentManager.Init());
			yield return MGameSys.DoStartCoroutine(TKachaContenListManager.Init());
			TConnectManager.Self.Open(false, 1);
		}
		UnShow();
		TKachaContenListManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TKachaContenListManager.Self.mUI.gameObject, "ToKachaContentList");
	}
}
