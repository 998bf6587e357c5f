using UnityEngine;

/// <summary>
/// A soldier icon of the soldier lists, put on the "SoldierFrame_1" picture TSoldierPicManager
/// builds ("Soldier" picture, "BG" plate, "LV", "Strength" and "Bonus" labels, "Lock" and "Awake"
/// marks, and the "USE" and "Num" labels). It remembers which bag slot it shows (mIndex), its sort
/// serials, and the list state set on it: darkened, in use, locked.
/// </summary>
public class MSoldierIcon : MonoBehaviour
{
	/// <summary>
	/// Slot of GManData.mPlayer.ItemAy the icon shows.
	/// </summary>
	public int mIndex;

	/// <summary>
	/// Serials of the soldier, for sorting by name.
	/// </summary>
	public uint mSerial;
	public uint mSerial2;
	public uint mSerial3;

	/// <summary>
	/// Soldier id of a material slot (power-up screens).
	/// </summary>
	public int mMaterialID;

	public UIButtonMessage mBtnMsg;

	/// <summary>
	/// The flash-card mark of the picture ("Flash"); shown for flash cards, which are kept out of
	/// bulk sales.
	/// </summary>
	public GameObject mCardBg;

	public bool mDarken = false;
	public bool mUsed = false;
	public bool mLocked = false;

	/// <summary>
	/// Whether the list's filter shows the icon; the list applies it to the object.
	/// </summary>
	public bool mNeedShow = true;

	static readonly Color cDarkColor = new Color(0.4f, 0.4f, 0.4f, 1f);

	/// <summary>
	/// Picks up the icon's button (added before) and clears its state.
	/// </summary>
	public void Initialize()
	{
		mBtnMsg = GetComponent<UIButtonMessage>();
		Transform aFlash = transform.Find("Flash");
		if (aFlash == null)
		{
			// A picture without the mark shows no flash card.
			aFlash = new GameObject("Flash").transform;
			aFlash.parent = transform;
			aFlash.gameObject.SetActive(false);
		}
		mCardBg = aFlash.gameObject;
		mDarken = false;
		mUsed = false;
		mLocked = false;
		mNeedShow = true;
	}

	/// <summary>
	/// Moves the icon under iParent (a grid or the panel) at scale one.
	/// </summary>
	public void SetParent(GameObject iParent)
	{
		transform.parent = iParent.transform;
		transform.localScale = Vector3.one;
	}

	#region 狀態
	/// <summary>
	/// Greys the picture and its plate (the icon cannot be picked).
	/// </summary>
	public void SwitchDarken(bool iDark)
	{
		mDarken = iDark;
		Color aColor = iDark ? cDarkColor : Color.white;
		SetColor("Soldier", aColor);
		SetColor("BG", aColor);
	}

	/// <summary>
	/// Marks the soldier as in a team: "USE" shows the in-use text.
	/// </summary>
	public void SwitchUsed(bool iUsed)
	{
		mUsed = iUsed;
		SetLabel("USE", iUsed, iUsed ? TUITextManager.Self.GetUIText(100003) : string.Empty, false);
	}

	/// <summary>
	/// Shows iText (e.g. the pick order) on the "USE" label, pulsing when iFlash.
	/// </summary>
	public void SwitchUseIcon(bool iShow, string iText = "", bool iFlash = true)
	{
		SetLabel("USE", iShow, iText, iFlash);
	}

	/// <summary>
	/// Shows an information text (e.g. max level) on the "Num" label.
	/// </summary>
	public void SwitchInfoIcon(bool iShow, string iText, bool iFlash)
	{
		SetLabel("Num", iShow, iText, iFlash);
	}

	/// <summary>
	/// Shows a power-up hint (a fitting material) on the "Num" label.
	/// </summary>
	public void SwitchUpIcon(bool iShow, string iText, bool iFlash)
	{
		SetLabel("Num", iShow, iText, iFlash);
	}

	/// <summary>
	/// The player's lock: the "Lock" mark shows and the icon counts as locked.
	/// </summary>
	public void SwitchLock(bool iLock)
	{
		mLocked = iLock;
		Transform aLock = transform.Find("Lock");
		if (aLock != null)
		{
			aLock.gameObject.SetActive(iLock);
		}
	}

	public void UnLock()
	{
		SwitchLock(false);
	}

	/// <summary>
	/// State 1: the awakening skill is reached, the "Awake" mark shows. 2 (not reached) and 3 (no
	/// awakening skill) hide it.
	/// </summary>
	public void ShowAwakeSkill(int iState)
	{
		Transform aAwake = transform.Find("Awake");
		if (aAwake != null)
		{
			aAwake.gameObject.SetActive(iState == 1);
		}
	}
	#endregion

	#region 數字
	/// <summary>
	/// The level on "LV"; with iEMK, the strength steps on "Strength" too.
	/// </summary>
	public void ShowLV(int iLv)
	{
		SetNumber("Lv" + iLv.ToString());
	}

	public void ShowLV(int iLv, byte iEMK)
	{
		ShowLV(iLv);
		int aStrength = GManData.GetStrengthLv(iEMK);
		SetLabel("Strength", aStrength > 0, "+" + aStrength.ToString(), false);
	}

	public void ShowATK(int iAtk)
	{
		SetNumber(iAtk.ToString());
	}

	public void ShowHP(int iHp)
	{
		SetNumber(iHp.ToString());
	}

	public void ShowRHP(int iRHp)
	{
		SetNumber(iRHp.ToString());
	}

	/// <summary>
	/// The leadership the soldier costs.
	/// </summary>
	public void ShowDominance(int iDominance)
	{
		SetNumber(iDominance.ToString());
	}

	/// <summary>
	/// The soldier's fighting strength.
	/// </summary>
	public void ShowSenTouRyoku(int iStrength)
	{
		SetNumber(iStrength.ToString());
	}

	public void ShowGroup(int iGroup)
	{
		SetNumber(iGroup.ToString());
	}

	/// <summary>
	/// With a special sort mark, "Bonus" shows the soldier's bonus points (HP, attack and recovery
	/// added); without one the picture keeps what it showed.
	/// </summary>
	public void ShowUpNumber(byte iSpecial)
	{
		if (iSpecial == 0)
		{
			return;
		}
		TSaveItem aItem = GManData.mPlayer.ItemAy[mIndex];
		int aBonus = aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus;
		SetLabel("Bonus", aBonus > 0, "+" + aBonus.ToString(), false);
	}
	#endregion

	#region 內部
	void SetNumber(string iText)
	{
		SetLabel("LV", true, iText, false);
	}

	void SetLabel(string iPath, bool iShow, string iText, bool iFlash)
	{
		Transform aTrans = transform.Find(iPath);
		if (aTrans == null)
		{
			return;
		}
		UILabel aLabel = aTrans.GetComponent<UILabel>();
		if (aLabel != null)
		{
			aLabel.text = iText;
		}
		aTrans.gameObject.SetActive(iShow);
		if (iShow && iFlash)
		{
			TweenAlpha aTween = UITweener.Begin<TweenAlpha>(aTrans.gameObject, 0.5f);
			aTween.from = 1f;
			aTween.to = 0.3f;
			aTween.style = UITweener.Style.PingPong;
		}
		else if (aTrans.GetComponents<TweenAlpha>().Length > 0)
		{
			aTrans.GetComponents<TweenAlpha>()[0].enabled = false;
			if (aLabel != null)
			{
				aLabel.alpha = 1f;
			}
		}
	}

	void SetColor(string iPath, Color iColor)
	{
		Transform aTrans = transform.Find(iPath);
		if (aTrans == null)
		{
			return;
		}
		UIWidget aWidget = aTrans.GetComponent<UIWidget>();
		if (aWidget != null)
		{
			aWidget.color = iColor;
		}
	}
	#endregion
}
