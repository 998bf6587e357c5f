using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Builds the small pictures of soldiers, equipment and skills used all over the menus. Each
/// picture is a copy of the "SoldierFrame" prefab put under the caller's object as
/// "SoldierFrame_1": "Soldier" is the picture itself, "BG" the background plate, "Element" the
/// element mark, "LV" the level, "Strength" and "Bonus" the strength and bonus-point labels,
/// "Weapon"/"Weapon2" the equipped weapons, "Lock" the lock mark, "Flash" the blinking flash mark
/// and "Awake" the awakening mark; "USE" and "Lock_2" start hidden for the callers to use.
/// Soldier and skill pictures come from the atlases "SoldierPic_{n}" of the SoldierPic bundle,
/// 100 pictures to an atlas ("Soldier_{id}", "Skill_{id}" in atlas id/100); equipment pictures
/// ("Equip_{id}") from the atlases "WeaponPic_{n}" of the WeaponPic bundle, loaded when first
/// needed and released by FreeWeaponPic.
/// </summary>
public class TSoldierPicManager
{
	public static TSoldierPicManager Self = null;

	/// <summary>
	/// Seconds between two blinks of the flash marks; the game system sets it every frame.
	/// </summary>
	public float mStateFlashTime = 1.0f;

	GameObject mFrameObj = null;
	Dictionary<string, UIAtlas> mSoldierAtlasAy = new Dictionary<string, UIAtlas>();
	Dictionary<string, UIAtlas> mWeaponAtlasAy = new Dictionary<string, UIAtlas>();
	bool mWeaponLoaded = false;
	bool mWeaponLoading = false;

	/// <summary>
	/// Flash marks of the pictures built so far; destroyed ones are dropped as Update meets them.
	/// </summary>
	List<GameObject> mFlashAy = new List<GameObject>();
	float mFlashTime = 0f;
	bool mFlashOn = true;

	const int cPicPerAtlas = 100;

	#region static
	/// <summary>
	/// Loads the frame and the soldier atlases once; later calls return at once.
	/// </summary>
	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}
		Self = new TSoldierPicManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SoldierPic, Self.SoldierPicFinishData));
	}

	/// <summary>
	/// Releases the equipment atlases; the next equipment picture loads them again.
	/// </summary>
	public static IEnumerator FreeWeaponPic()
	{
		if (Self == null || !Self.mWeaponLoaded)
		{
			yield break;
		}
		yield return true;
		Self.mWeaponAtlasAy.Clear();
		Self.mWeaponLoaded = false;
		GAssetDLoad.FreeBundle(CBundle.WeaponPic);
	}

	IEnumerator SoldierPicFinishData(Object[] iBundle)
	{
		yield return true;
		mFrameObj = Extension.Load(iBundle, "SoldierFrame", typeof(GameObject)) as GameObject;
		CollectAtlas(iBundle, "SoldierPic_", mSoldierAtlasAy);
	}

	IEnumerator WeaponPicFinishData(Object[] iBundle)
	{
		yield return true;
		CollectAtlas(iBundle, "WeaponPic_", mWeaponAtlasAy);
		mWeaponLoaded = true;
	}

	static void CollectAtlas(Object[] iBundle, string iPrefix, Dictionary<string, UIAtlas> iAtlasAy)
	{
		for (int i = 0; i < iBundle.Length; i++)
		{
			GameObject aObj = iBundle[i] as GameObject;
			if (aObj == null || !aObj.name.StartsWith(iPrefix))
			{
				continue;
			}
			UIAtlas aAtlas = aObj.GetComponent<UIAtlas>();
			if (aAtlas != null && !iAtlasAy.ContainsKey(aObj.name))
			{
				iAtlasAy.Add(aObj.name, aAtlas);
			}
		}
	}
	#endregion

	#region update
	/// <summary>
	/// Blinks every flash mark together, on and off every mStateFlashTime seconds.
	/// </summary>
	public void Update()
	{
		mFlashTime += Time.deltaTime;
		if (mFlashTime < mStateFlashTime)
		{
			return;
		}
		mFlashTime = 0f;
		mFlashOn = !mFlashOn;
		for (int i = mFlashAy.Count - 1; i >= 0; i--)
		{
			if (mFlashAy[i] == null)
			{
				mFlashAy.RemoveAt(i);
				continue;
			}
			UISprite aSprite = mFlashAy[i].GetComponent<UISprite>();
			if (aSprite != null)
			{
				aSprite.alpha = mFlashOn ? 1f : 0.3f;
			}
		}
	}
	#endregion

	#region pictures
	/// <summary>
	/// Builds the picture of soldier ID under iObj, replacing the one it had. ID 0 leaves an empty
	/// frame. A large picture shows the level, strength, bonus, weapons and marks; a small one only
	/// the picture. EMK counts strength steps by its set bits; Mark bit 0 is the lock and bit 1 the
	/// flash; Mark2 holds the awakenings; HpAtkAdd is the sum of the bonus points.
	/// </summary>
	public IEnumerator SetMonterPic(GameObject iObj, int ID = 0, bool isLargePic = false, bool isBackGround = false, int Lv = 0,
		int armsID = 0, int helmetID = 0, byte FWP = 0, byte EMK = 0, byte Mark = 0, byte Mark2 = 0, int HpAtkAdd = 0)
	{
		GameObject aFrame = BuildFrame(iObj);
		if (aFrame == null)
		{
			yield break;
		}

		UISprite aPic = aFrame.GetComponent<UISprite>("Soldier");
		if (ID == 0)
		{
			aPic.gameObject.SetActive(false);
			SetDecoration(aFrame, false, false, 0, 0, 0, 0, 0);
			yield break;
		}

		SetPicture(aPic, mSoldierAtlasAy, "SoldierPic_", "Soldier_", ID);

		TFileMonsterDataC aData = TFileMonster.Self.mMonster.FindData(ID);
		UISprite aBG = aFrame.GetComponent<UISprite>("BG");
		aBG.gameObject.SetActive(isBackGround);
		UISprite aElement = aFrame.GetComponent<UISprite>("Element");
		aElement.gameObject.SetActive(isLargePic && aData.ID != 0);
		if (aData.ID != 0)
		{
			aBG.spriteName = "SoldierBG_" + aData.EME.ToString();
			aElement.spriteName = CSystem.mMarkEMEAy[(int)aData.EME];
		}

		SetDecoration(aFrame, isLargePic, GMark.Is(Mark, 1), Lv, GManData.GetStrengthLv(EMK), HpAtkAdd, Mark, Mark2);

		// Weapons are shown on large pictures only; their atlases may have to be loaded first.
		yield return MGameSys.DoStartCoroutine(SetWeaponMark(aFrame.GetComponent<UISprite>("Weapon"), isLargePic ? armsID : 0));
		yield return MGameSys.DoStartCoroutine(SetWeaponMark(aFrame.GetComponent<UISprite>("Weapon2"), isLargePic ? helmetID : 0));
	}

	/// <summary>
	/// A stage boss: its large picture with background, holding weapons iArmsID and iHelmetID.
	/// </summary>
	public IEnumerator SetMonterPic(GameObject iObj, int ID, int iArmsID, int iHelmetID)
	{
		yield return MGameSys.DoStartCoroutine(SetMonterPic(iObj, ID, true, true, 0, (ushort)iArmsID, (ushort)iHelmetID));
	}

	/// <summary>
	/// Builds the picture of equipment ID under iObj. iLv is the refine level shown on large
	/// pictures; iMark bit 0 is the lock and bit 1 the flash, as for soldiers.
	/// </summary>
	public IEnumerator SetEquipPic(GameObject iObj, int iID, bool isLargePic, bool isBackGround, int iLv, int iMark)
	{
		yield return MGameSys.DoStartCoroutine(LoadWeaponPic());

		GameObject aFrame = BuildFrame(iObj);
		if (aFrame == null)
		{
			yield break;
		}

		UISprite aPic = aFrame.GetComponent<UISprite>("Soldier");
		if (iID == 0)
		{
			aPic.gameObject.SetActive(false);
			SetDecoration(aFrame, false, false, 0, 0, 0, 0, 0);
			yield break;
		}
		SetPicture(aPic, mWeaponAtlasAy, "WeaponPic_", "Equip_", iID);

		UISprite aBG = aFrame.GetComponent<UISprite>("BG");
		aBG.gameObject.SetActive(isBackGround);
		if (TEquip.Self != null && TEquip.Self.mData.IsHave(iID))
		{
			aBG.spriteName = "EquipBG_" + TEquip.Self.mData.FindData(iID).StarLv.ToString();
		}
		aFrame.GetComponent<UISprite>("Element").gameObject.SetActive(false);

		byte aMark = (byte)iMark;
		SetDecoration(aFrame, isLargePic, GMark.Is(aMark, 1), iLv, 0, 0, aMark, 0);
		aFrame.GetComponent<UISprite>("Weapon").gameObject.SetActive(false);
		aFrame.GetComponent<UISprite>("Weapon2").gameObject.SetActive(false);
	}

	/// <summary>
	/// Builds the picture of skill iSkillID under iObj; 0 leaves an empty frame.
	/// </summary>
	public IEnumerator SetSkillPic(GameObject iObj, int iSkillID)
	{
		GameObject aFrame = BuildFrame(iObj);
		if (aFrame == null)
		{
			yield break;
		}
		UISprite aPic = aFrame.GetComponent<UISprite>("Soldier");
		aPic.gameObject.SetActive(iSkillID != 0);
		if (iSkillID != 0)
		{
			SetPicture(aPic, mSoldierAtlasAy, "SoldierPic_", "Skill_", iSkillID);
		}
		aFrame.GetComponent<UISprite>("BG").gameObject.SetActive(false);
		aFrame.GetComponent<UISprite>("Element").gameObject.SetActive(false);
		SetDecoration(aFrame, false, false, 0, 0, 0, 0, 0);
		aFrame.GetComponent<UISprite>("Weapon").gameObject.SetActive(false);
		aFrame.GetComponent<UISprite>("Weapon2").gameObject.SetActive(false);
		yield break;
	}
	#endregion

	#region build helpers
	/// <summary>
	/// Replaces iObj's "SoldierFrame_1" with a fresh copy of the frame prefab.
	/// </summary>
	GameObject BuildFrame(GameObject iObj)
	{
		if (iObj == null || mFrameObj == null)
		{
			return null;
		}
		Transform aOld = iObj.transform.Find("SoldierFrame_1");
		if (aOld != null)
		{
			// Renamed first so that a lookup in the same frame finds the new copy.
			aOld.name = "SoldierFrame_Old";
			aOld.parent = null;
			Object.Destroy(aOld.gameObject);
		}

		GameObject aFrame = GBuild.BuildGameObject(mFrameObj);
		aFrame.name = "SoldierFrame_1";
		aFrame.SetActive(true);
		iObj.AddChild(aFrame);
		aFrame.LocalPostion(Vector3.zero);
		aFrame.LocalScale(Vector3.one);

		aFrame.GetComponent<UILabel>("USE").gameObject.SetActive(false);
		aFrame.FindChild("Lock_2").gameObject.SetActive(false);
		return aFrame;
	}

	/// <summary>
	/// Picks the atlas holding picture iID (iID / 100 selects it) and the sprite named
	/// iSpritePrefix + iID.
	/// </summary>
	static void SetPicture(UISprite iPic, Dictionary<string, UIAtlas> iAtlasAy, string iAtlasPrefix, string iSpritePrefix, int iID)
	{
		iPic.gameObject.SetActive(true);
		UIAtlas aAtlas;
		if (iAtlasAy.TryGetValue(iAtlasPrefix + (iID / cPicPerAtlas).ToString(), out aAtlas))
		{
			iPic.atlas = aAtlas;
		}
		iPic.spriteName = iSpritePrefix + iID.ToString();
	}

	void SetDecoration(GameObject iFrame, bool iLarge, bool iFlash, int iLv, int iStrength, int iBonus, byte iMark, byte iMark2)
	{
		UILabel aLv = iFrame.GetComponent<UILabel>("LV");
		aLv.gameObject.SetActive(iLarge && iLv > 0);
		aLv.text = "Lv" + iLv.ToString();

		UILabel aStrength = iFrame.GetComponent<UILabel>("Strength");
		aStrength.gameObject.SetActive(iLarge && iStrength > 0);
		aStrength.text = "+" + iStrength.ToString();

		UILabel aBonus = iFrame.GetComponent<UILabel>("Bonus");
		aBonus.gameObject.SetActive(iLarge && iBonus > 0);
		aBonus.text = "+" + iBonus.ToString();

		iFrame.FindChild("Lock").gameObject.SetActive(iLarge && GMark.Is(iMark, 0));
		iFrame.FindChild("Awake").gameObject.SetActive(iLarge && iMark2 != 0);

		GameObject aFlash = iFrame.FindChild("Flash").gameObject;
		aFlash.SetActive(iFlash);
		if (iFlash)
		{
			mFlashAy.Add(aFlash);
		}
	}

	IEnumerator SetWeaponMark(UISprite iSprite, int iEquipID)
	{
		if (iEquipID == 0)
		{
			iSprite.gameObject.SetActive(false);
			yield break;
		}
		yield return MGameSys.DoStartCoroutine(LoadWeaponPic());
		SetPicture(iSprite, mWeaponAtlasAy, "WeaponPic_", "Equip_", iEquipID);
	}

	/// <summary>
	/// Loads the equipment atlases once; pictures asking meanwhile wait for that load.
	/// </summary>
	IEnumerator LoadWeaponPic()
	{
		while (mWeaponLoading)
		{
			yield return null;
		}
		if (mWeaponLoaded)
		{
			yield break;
		}
		mWeaponLoading = true;
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.WeaponPic, WeaponPicFinishData));
		mWeaponLoading = false;
	}
	#endregion
}
