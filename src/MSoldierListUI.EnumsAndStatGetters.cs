/*
 * Gives the soldier list UI its list, select, show and sort modes, plus integer getters used for
 * sorting and display. Each getter takes an icon, uses its mIndex to find the player's saved item
 * in GManData.mPlayer.ItemAy, and looks up that item's monster data by ID. Attack, HP and RHp come
 * from Puzzle.CalcStats plus the value of any equipment in the matching slot. GetFightStrength
 * combines those three. GetBestMix ranks an icon against the currently selected one, and GetType
 * turns SKD into an ordering rank through ReSortType.
 */
using UnityEngine;

public partial class MSoldierListUI : MBaseUI
{
	/// <summary>
	/// Enum of list mode.
	/// </summary>
	public enum eListMode{
		/// <summary> 派生強化イベントをクリックしてＵＩが出た時 </summary>
		SoldierMenuToSoldierList_PowerMix,
		/// <summary> 退化スキルＵＩを出した時 </summary>
		SoldierToolToSoldierList,
		/// <summary> 武将詳細でスクロールさせた時 </summary>
		SoldierInfoListToSoldierList,
		/// <summary> 派生強化UIで選択決定した時 </summary>
		PowerMixToSoldierList,
		PowerMixToSoldierList_ChooseSub,
		TeamBuildToSoldierList,
		TeamBuildToSoldierListForLeader,
		TeamBuildToSoldierListForTeam,
		PVPTeamBuildToSoldierList,
		PVPTeamBuildToSoldierListForLeader,
		PVPTeamBuildToSoldierListForTeam,
		SoldierMenuToSoldierList_SellSoldier,
		ChoosePowerMixMain,
		ChoosePowerMixSub,
		SellSoldierToSoldierList_SellSoldier,
		LargeSellToSoldierListForSell,
		SoldierMenuToSoldierList_SoldierSoul,
		SoldierSoulMixToSoldierList,
		Origin,
	};
	/// <summary>
	/// Enum of list selected mode.
	/// </summary>
	public enum eListSelectMode{
		Single,
		Multiple,
	};
	/// <summary>
	/// Enum of list shown mode.
	/// </summary>
	public enum eListShowMode{
		All,
		Soldier,
		Exp,
		None,
	};
	/// <summary>
	/// Enum of list sort mode.
	/// </summary>
	public enum eListSortMode{
		SortByType,
		SortBySerial,
		SortByElement,
		SortByGroup,
		SortByHP,
		SortByAtk,
		SortByRHP,
		SortBySenTouRyoku,
		SortByWake,
		SortForSoldierList,
		SortForPowerMix,
		SortForOpenSoul,
		SortMoney,
		SortParts,
		SortExp,
		Lock,
		Dominance,
		SortByID,
		SortByAwakeSkill,
	};
	/// <summary>
	/// Feeds CalcStats the monster's three attack values, the saved level, MLV, Mark and AtkBonus.
	/// The final argument differs per stat: 1 here, 0 for HP and 2 for RHp.
	/// </summary>
	private int GetAtk(MSoldierIcon iSoldier){
		TSaveItem _SaveItem = GManData.mPlayer.ItemAy[iSoldier.mIndex];
		TFileMonsterDataC _MonsterData = TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[iSoldier.mIndex].ID);
		int _Atk = Puzzle.CalcStats(System.Convert.ToInt32(_MonsterData.ATB),System.Convert.ToInt32(_MonsterData.MAT),System.Convert.ToInt32(_MonsterData.ATM),System.Convert.ToInt32(_SaveItem.Lv),System.Convert.ToInt32(_MonsterData.MLV),_SaveItem.Mark,_SaveItem.AtkBonus,1);
		// EquipAy[0] holds a 1-based position in EItemAy, and 0 means the slot is empty. For
		// example, EquipAy[0] = 3 reads EItemAy[2] and adds that equipment's AValue to the attack.
		if(_SaveItem.EquipAy[0] != 0)
		{
			TFileEquipDataC _EquipData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[_SaveItem.EquipAy[0]-1].ID);
			_Atk += _EquipData.AValue;
		}
		return _Atk;
	}
	private int GetHp(MSoldierIcon iSoldier){
		TSaveItem _SaveItem = GManData.mPlayer.ItemAy[iSoldier.mIndex];
		TFileMonsterDataC _MonsterData = TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[iSoldier.mIndex].ID);
		int _Hp = Puzzle.CalcStats(System.Convert.ToInt32(_MonsterData.HP),System.Convert.ToInt32(_MonsterData.MHP),System.Convert.ToInt32(_MonsterData.HPM),System.Convert.ToInt32(_SaveItem.Lv),System.Convert.ToInt32(_MonsterData.MLV),_SaveItem.Mark,_SaveItem.HpBonus,0);
		// Same scheme as the attack getter, using equipment slot 1 and adding its AValue to HP.
		if(_SaveItem.EquipAy[1] != 0)
		{
			TFileEquipDataC _EquipData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[_SaveItem.EquipAy[1]-1].ID);
			_Hp += _EquipData.AValue;
		}
		return _Hp;
	}
	private int GetRHp(MSoldierIcon iSoldier){
		TSaveItem _SaveItem = GManData.mPlayer.ItemAy[iSoldier.mIndex];
		TFileMonsterDataC _MonsterData = TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[iSoldier.mIndex].ID);
		int _RHp = Puzzle.CalcStats(System.Convert.ToInt32(_MonsterData.REB),System.Convert.ToInt32(_MonsterData.MRE),System.Convert.ToInt32(_MonsterData.REM),System.Convert.ToInt32(_SaveItem.Lv),System.Convert.ToInt32(_MonsterData.MLV),_SaveItem.Mark,_SaveItem.RhpBonus,2);
		// Same scheme using equipment slot 2, with its AValue added to RHp.
		if(_SaveItem.EquipAy[2] != 0)
		{
			TFileEquipDataC _EquipData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[_SaveItem.EquipAy[2]-1].ID);
			_RHp += _EquipData.AValue;
		}
		return _RHp;
	}
	/// <summary>
	/// Returns GVR from the monster data as it is, with no level, bonus or equipment adjustment.
	/// </summary>
	private int GetDominance(MSoldierIcon iSoldier){
		TSaveItem _SaveItem = GManData.mPlayer.ItemAy[iSoldier.mIndex];
		TFileMonsterDataC _MonsterData = TFileMonster.Self.mMonster.FindData(_SaveItem.ID);
		return _MonsterData.GVR;
	}
	private int GetLv(MSoldierIcon iSoldier){
		TSaveItem _SaveItem = GManData.mPlayer.ItemAy[iSoldier.mIndex];
		return _SaveItem.Lv;
	}
	private int GetStar(MSoldierIcon iSoldier){
		TSaveItem _SaveItem = GManData.mPlayer.ItemAy[iSoldier.mIndex];
		TFileMonsterDataC _MonsterData = TFileMonster.Self.mMonster.FindData(_SaveItem.ID);
		return _MonsterData.STAR;
	}
	/// <summary>
	/// Scores the icon against the icon at mSelected and returns 0 while nothing is selected. The
	/// checks run in order and the first match wins: same SEM gives 4, GRP 8 with the same EME
	/// gives 3, GRP 6 with any EME gives 2, the same EME alone gives 1, and anything else gives 0.
	/// For example, a GRP 6 monster sharing the base's SEM scores 4, because SEM is tested first.
	/// </summary>
	private int GetBestMix(MSoldierIcon iSoldier){
		if(mSelected < 0 ) return 0;
		TFileMonsterDataC _Base = TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[mSoldierIconArray[mSelected].mIndex].ID);
		TSaveItem _SaveItem = GManData.mPlayer.ItemAy[iSoldier.mIndex];
		TFileMonsterDataC _MonsterData = TFileMonster.Self.mMonster.FindData(_SaveItem.ID);
		// Same Monster
		if(_MonsterData.SEM == _Base.SEM) return 4;
		else if(_MonsterData.GRP == 8 && _MonsterData.EME == _Base.EME ) return 3;
		else if(_MonsterData.GRP == 6) return 2;
		// Same Elemental
		else if(_MonsterData.EME == _Base.EME ) return 1;
		// Bad Mix
		else return 0;
	}
	private int GetID(MSoldierIcon iSoldier){
		TSaveItem _SaveItem = GManData.mPlayer.ItemAy[iSoldier.mIndex];
		return _SaveItem.ID;
	}
	private int GetFightStrength(MSoldierIcon iSoldier){
		// Recomputes all three stats, equipment included, for each call and passes them to
		// GetFightPower in the order attack, RHp, HP.
		int _FightStrength = GManData.GetFightPower(GetAtk(iSoldier),GetRHp(iSoldier),GetHp(iSoldier));
		return _FightStrength;
	}
	private int GetType(MSoldierIcon iSoldier){
		TSaveItem _SaveItem = GManData.mPlayer.ItemAy[iSoldier.mIndex];
		TFileMonsterDataC _MonsterData = TFileMonster.Self.mMonster.FindData(_SaveItem.ID);
		return ReSortType(_MonsterData);
	}
	// Sorting of the monster on the basis of its element in the deck screen
	private int ReSortType(TFileMonsterDataC iData){

		// Maps SKD to a rank from 0 to 13 in this order: 5, 3, 1, 2, 4, 14, 13, 12, 11, 10, 6, 7,
		// 8, 9. For example, SKD 14 gives 5 and SKD 6 gives 10.
		if(iData.SKD == 5)
		{
			return 0;
		}
		else if(iData.SKD == 3)
		{
			return 1;
		}
		else if(iData.SKD == 1)
		{
			return 2;
		}
		else if(iData.SKD == 2)
		{
			return 3;
		}
		else if(iData.SKD == 4)
		{
			return 4;
		}
		else if(iData.SKD == 14)
		{
			return 5;
		}
		else if(iData.SKD == 13)
		{
			return 6;
		}
		else if(iData.SKD == 12)
		{
			return 7;
		}
		else if(iData.SKD == 11)
		{
			return 8;
		}
		else if(iData.SKD == 10)
		{
			return 9;
		}
		else if(iData.SKD == 6)
		{
			return 10;
		}
		else if(iData.SKD == 7)
		{
			return 11;
		}
		else if(iData.SKD == 8)
		{
			return 12;
		}
		else if(iData.SKD == 9)
		{
			return 13;
		}

		// Any SKD outside the listed values gets 100, so it ranks above every listed value.
		return 100;
	}

}
