/*
 * Caches the level label found under the icon's SoldierFrame_1 child once in Initiallize, so
 * SetLvWord can later change its text without searching again.
 */
using UnityEngine;

public class MSoulIcon : MonoBehaviour
{
	GameObject mSoldierFrame;
	UILabel mLvWord;	//Lv 的Word

	public MSoulIcon()
	{

	}

	/// <summary>
	/// 初始化 用來讀取相關的object
	/// </summary>
	public void Initiallize()
	{
		Transform SoldierFrame = this.FindChild("SoldierFrame_1");
		if ( SoldierFrame == null )
		{
			return;
		}

		mSoldierFrame = SoldierFrame.gameObject;

		//找出Lv Word		(因為是動態改變, 所以先抓下來,免得每次顯示都要搜尋
		Transform LvWord = mSoldierFrame.FindChild("LV");
		if ( LvWord != null )
		{
			mLvWord = LvWord.GetComponent<UILabel>();
		}	
	}

	public void SetLvWord( string iStr )
	{
		// Needs Initiallize to have found the LV label first, or mLvWord is null.
		mLvWord.text = iStr;
	}
}
