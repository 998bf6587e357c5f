/*
 * Builds and runs a scrolling panel that lists VIP levels 0 through 10, each with an info line and
 * a list line taken from the UI text table. Init fills the layout once. StoreToVipInfo shows the
 * panel from the store and registers a back button. That button's callback name, VipInfoToStore,
 * must match the method that reactivates the store UI and returns control through RetrunBack.
 */
using UnityEngine;

public class MVipInfoUI : MBaseUI
{
	//===初始化版型===//
	public void Init()
	{
		TextMesh title = this.GetComponent<TextMesh>("Word_Title");
		TDynamicTextManager.Self.AddFont(title);
		title.text = TUITextManager.Self.GetUIText(200036);//VIP裝備解鎖


		int vMaxCount = 10;

		//VIP解鎖倍率
		BoxCollider mBoxCollider = this.FindChild("Frame/Frame").GetComponent<BoxCollider>();
		mBoxCollider.center = new Vector3(0, -1230, 0);
		mBoxCollider.size = new Vector3(600, 3612.57f, 1);

		//VIP補助項目
		for (int i = 0; i <= vMaxCount; i++)
		{
			GameObject mVipInfo;
			if (i == 0)
			{
				mVipInfo = GBuild.BuildGameObject(this.FindChild("Frame/Frame/VIP_1").gameObject);
				mVipInfo.transform.parent = mBoxCollider.transform;
				mVipInfo.name = "VIP_0";
				mVipInfo.LocalScale(Vector3.one);
				mVipInfo.LocalPostion(new Vector3(2.762842f, 402.03418f, -100.3093f));
				mVipInfo.GetComponent<UILabel>("Word_Vip").text = "VIP0";
			}
			else
				mVipInfo = this.FindChild("Frame/Frame/VIP_" + i.ToString()).gameObject;

			// Text IDs step with the level: VIP 0 reads 10271 and 10282, and VIP 10 reads 10281
			// and 10292. The two ranges sit side by side without overlapping.
			mVipInfo.GetComponent<UILabel>("Word_Info").text = TUITextManager.Self.GetUIText(10271 + i);
			mVipInfo.GetComponent<UILabel>("Word_List").text = TUITextManager.Self.GetUIText(10282 + i);
		}

		this.FindChild("Frame").gameObject.LocalPostion(new Vector3(-2.762400f, -402.1836f, 100.2931f));
		this.FindChild("Frame").gameObject.GetComponent<UIPanel>().clipRange = new Vector4(0, 345, 600, 450);
				
	}

	//===釋放===//
	public void Free()
	{
		GameObject.Destroy(gameObject);
	}

	/* ====================================================
	//==========		Callback Event		==========
	====================================================*/
	public void StoreToVipInfo()
	{
		TMainUIManger.Self.mUI.mNowUI = this;
		Show();

		string vReturnText = TUITextManager.Self.GetUIText(10140);//Store 返回
		TMainUIManger.Self.BackBtn("VipInfoToStore", gameObject , vReturnText);
	}

	//		-------		VipInfoToStore		-------
	public void VipInfoToStore()
	{
		TStoreManager.Self.mUI.gameObject.SetActive(true);

		UnShow();


		TMainUIManger.Self.mUI.RetrunBack(TStoreManager.Self.mUI.gameObject, "ToStore");
	}
}
