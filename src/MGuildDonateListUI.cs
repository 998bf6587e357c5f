/*
 * Shows the donation menu as three tappable rows cloned from one template frame. Each row stores
 * its index in MItem.mID. DonateEvent maps that index to a coroutine, which loads the matching
 * manager on first use, shows its panel and records sKind. The back button hides this list and
 * returns to the guild build menu.
 */
using UnityEngine;
using System.Collections;

public class MGuildDonateListUI : MBaseUI
{
	public enum eDonateKind
	{
		List = 90,
		Diamond = 20,
		Contribution = 30,
		Granary = 40,
	}

	/// <summary>
	/// Records which donation screen was last opened from the list; it starts as List and is set
	/// only by the three coroutines.
	/// </summary>
	public static eDonateKind sKind = eDonateKind.List;

	private int mDonationCount;
	private TextMesh[] mTitleText;
	private TextMesh[] mContentText;

	public MGuildDonateListUI()
	{
	}

	public void Init()
	{
		UIGrid aGrid = this.AddComponent<UIGrid>("Frame");
		aGrid.transform.localPosition = new Vector3(-30f, 306f, 0f);
		aGrid.sorted = false;
		aGrid.arrangement = UIGrid.Arrangement.Vertical;
		aGrid.cellHeight = 150f;
		aGrid.GetComponent<UIPanel>().clipRange = new Vector4(0, 0, 650, 860);
		aGrid.GetComponent<UIDraggablePanel>().enabled = false;
		
		// Frame_1 is only the template: it and its Button are deactivated, and each clone is then
		// activated individually.
		GameObject aFrame = this.FindChild("Frame/Frame_1").gameObject;
		GameObject aButton = aFrame.FindChild("Button").gameObject;
		aButton.SetActive(false);
		aFrame.SetActive(false);
		
		// Three rows match cases 0 to 2 in DonateEvent, so adding a row also needs a new case
		// there.
		this.mDonationCount = 3;
		this.mTitleText = new TextMesh[this.mDonationCount];
		this.mContentText = new TextMesh[this.mDonationCount];
		for (int i = 0; i < this.mDonationCount; i++)
		{
			GameObject aFrameObj = GBuild.BuildGameObject(aFrame);
			aFrameObj.transform.parent = aGrid.transform;
			aFrameObj.transform.localPosition = Vector3.zero;
			aFrameObj.transform.localScale = Vector3.one;
			aFrameObj.SetActive(true);

			aFrameObj.AddComponent<MItem>().mID = i;
			aFrameObj.AddComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(DonateEvent);
			// Text ids step by 10 per row. Row i uses 101221+10i for the title and 101222+10i for
			// the info, so row 1 gets 101231 and 101232. The titles 101221, 101231 and 101241 are
			// the ones the diamond, contribution and granary panels use for their back buttons,
			// which fixes the row order.
			aFrameObj.GetComponent<TextMesh>("Word_TitleName").text = TUITextManager.Self.GetUIText(101221 + i*10).ToHtmlColor("#FFFF98");
			aFrameObj.GetComponent<TextMesh>("Word_Info").text = TUITextManager.Self.GetUIText(101222 + i*10);
		}
		// Once every row has been added, the grid is asked to lay them out again.
		aGrid.repositionNow = true;
	}
	
	public void Free()
	{
		Destroy (this.gameObject);
	}

	public void ToDonateList()
	{
		TMainUIManger.Self.mUI.mNowUI.UnShow();
		TMainUIManger.Self.mUI.mNowUI = this;
		this.Show();
		TMainUIManger.Self.BackBtn("BackToGuildBuildMenu", this.gameObject, TUITextManager.Self.GetUIText(101210));
	}
	
	void BackToGuildBuildMenu()
	{
		// This list is hidden before the build menu takes over as the current UI.
		UnShow();
		if(TGuildBuildMenuManager.Self != null)
			TGuildBuildMenuManager.Self.mUI.ToGuildBuildMenu();
	}

	void DonateEvent(GameObject iObj)
	{
		switch (iObj.GetComponent<MItem>().mID)
		{
		case 0:
		{
			base.StartCoroutine(DonateDiamondEvent());
			break;
		}
		case 1:
		{
			base.StartCoroutine(DonateContributionEvent());
			break;
		}
		case 2:
		{
			base.StartCoroutine(DonateGranaryEvent());
			break;
		}
		}
	}

	/// <summary>
	/// The manager's Init coroutine is awaited only when Self is null, and sKind is set after the
	/// panel is shown. The other two coroutines follow the same order.
	/// </summary>
	IEnumerator DonateDiamondEvent()
	{
		if (TGuildDonateDiamondManager.Self == null)
		{
			yield return StartCoroutine(TGuildDonateDiamondManager.Init());
		}

		TGuildDonateDiamondManager.Self.mUI.ToDonateDiamond();

		sKind = eDonateKind.Diamond;
	}

	IEnumerator DonateContributionEvent()
	{
		if (TGuildDonateContributionManager.Self == null)
		{
			yield return StartCoroutine(TGuildDonateContributionManager.Init());
		}

		TGuildDonateContributionManager.Self.mUI.ToDonateContribution();
		
		sKind = eDonateKind.Contribution;
	}
	
	IEnumerator DonateGranaryEvent()
	{
		if (TGuildDonateGranaryManager.Self == null)
		{
			yield return StartCoroutine(TGuildDonateGranaryManager.Init());
		}
		TGuildDonateGranaryManager.Self.mUI.ToDonateGranary();
		
		sKind = eDonateKind.Granary;
	}
}
