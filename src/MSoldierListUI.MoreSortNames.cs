/*
 * Gives each monster icon in the list a GameObject name that works as a sort key, then asks a grid
 * to reposition so the icons are laid out again under those names. Each method walks
 * mSoldierIconArray and skips null slots. For each icon it finds the player's saved monster
 * through the icon's mIndex into GManData.mPlayer.ItemAy, and that monster's base data through
 * TFileMonster. It joins zero-padded fields with underscores, so comparing two names as strings is
 * decided by the first field that differs. Every key starts with a four-digit in-use group and
 * ends with the icon's three serial fields; the placeholder icons mSoldierIconEmpty and
 * mSoldierIconExtend get fixed names that open with 0000 and 0003.
 */
using UnityEngine;
using System;

//怪物编辑UI
public partial class MSoldierListUI : MBaseUI  {

	//**************************************************************************
	//名前で並び替え 【セレクトリストで使用】
	void SortNameByRHP(){
		string				targetName;
		TFileMonsterDataC	mdata;
		TSaveItem			monster;
		TFileEquipDataC		EquipData;

		// Null slots are skipped entirely, so they get no name, no lookup and no display update.
		for ( int i = 0; i < mSoldierIconArray.Length; ++i ){
			if( mSoldierIconArray[i] != null ){
				// This variable holds the recovery stat despite its name; the same value goes into
				// the key and onto the icon.
				int	atk=0;
				targetName		= string.Empty;
				// In-use icons get group 0001 and the rest 0002, so every in-use monster sorts
				// ahead of every unused one before any stat is compared.
				if ( mSoldierIconArray[i].mUsed ) 
				{														// 使用中？
					targetName	= string.Format("{0:0000}", 1);
				} else {
					targetName	= string.Format("{0:0000}", 2);
				}

				// mIndex ties the icon to its entry in the player's saved items; that entry
				// supplies level, mark, bonuses and the equipment slots used below.
				monster			= GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex];
				// base値
				mdata			= TFileMonster.Self.mMonster.FindData(monster.ID);
				//回復力計算
				atk=Puzzle.CalcStats(System.Convert.ToInt32(mdata.REB),System.Convert.ToInt32(mdata.MRE),System.Convert.ToInt32(mdata.REM),System.Convert.ToInt32(monster.Lv),System.Convert.ToInt32(mdata.MLV),monster.Mark,monster.RhpBonus,0x02);
				//装備回復力
				if(monster.EquipAy[2]!=0){
					// EquipAy slot 2 holds the recovery equipment. A value of 0 means nothing is
					// equipped; any other value is a 1-based index into EItemAy, hence the -1. The
					// equipment's AValue is then added to the computed stat.
					EquipData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[monster.EquipAy[2]-1].ID);
					atk=atk+EquipData.AValue;
				}
					
				// Subtracting from 100000 turns a larger stat into a smaller key, so higher
				// recovery comes first within each in-use group. For example, 1234 gives 98766,
				// written as 098766. The six-digit width holds only while the value stays between
				// 0 and 100000. Monster ID and the serial fields settle ties.
				targetName	= targetName +
					"_" + string.Format("{0:000000}", (100000-atk))  +
					"_" + string.Format("{0:0000}", mdata.ID) +
					"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial2) + 
					"_" + string.Format("{0:0000000000}", mSoldierIconArray[i].mSerial) + 	// 0-(10-n)桁埋め
					"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial3) + "_Soldier";  
				// The name is overwritten on every call, so switching to another ordering rebuilds
				// every key from scratch.
				mSoldierIconArray[i].gameObject.name =targetName;

				// The icon shows the same recovery value that went into the key, equipment bonus
				// included.
				mSoldierIconArray[i].ShowATK(atk);				
			}
		}
	
		if( mSoldierIconEmpty != null){
			// Group 0000 is below 0001 and 0002 at the very first field, so the empty icon sorts
			// ahead of every monster whatever its later fields hold.
			mSoldierIconEmpty.gameObject.name = "0000_100000_0000_0000000000_Soldier";
		}
		if( mSoldierIconExtend != null ){					// モンスター拡張
            // Group 0003 is above both monster groups, so the extension icon sorts after every
            // monster.
            mSoldierIconExtend.gameObject.name = "0003_100000_0000_0000000000_Soldier";
		}
		// Repositioning runs once, after every name has been set, so the grid works from a
		// complete set of keys.
		mGridPanel.Reposition();
	}
	//名前で並び替え 【セレクトリストで使用】
	void SortNameBySenTouRyoku(){
		string				targetName;
		TFileMonsterDataC	mdata;
		TSaveItem			monster;
		TFileEquipDataC		EquipData;

		for ( int i = 0; i < mSoldierIconArray.Length; ++i ){
			if( mSoldierIconArray[i] != null ){

				// All four values are declared per icon, so nothing carries over from the previous
				// monster.
				int	hp=0;
				int atk=0;
				int rhp=0;
				int	fightTotal=0;
				targetName		= string.Empty;
				if ( mSoldierIconArray[i].mUsed ) 
				{														// 使用中？
					targetName	= string.Format("{0:0000}", 1);
				} else {
					targetName	= string.Format("{0:0000}", 2);
				}

				monster			= GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex];
				// base値
				mdata			= TFileMonster.Self.mMonster.FindData(monster.ID);

				// Each stat starts from the base data scaled by level, mark and the matching
				// bonus; the final argument differs for HP, attack and recovery.
				hp=Puzzle.CalcStats(System.Convert.ToInt32(mdata.HP),System.Convert.ToInt32(mdata.MHP),System.Convert.ToInt32(mdata.HPM),System.Convert.ToInt32(monster.Lv),System.Convert.ToInt32(mdata.MLV),monster.Mark,monster.HpBonus,0x00);
				//装備HP
				if(monster.EquipAy[1]!=0){
					// Equipment slot 1 feeds HP, using the same 1-based index into EItemAy as the
					// other slots.
					EquipData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[monster.EquipAy[1]-1].ID);
					hp=hp+EquipData.AValue;
				}

				
				//攻撃力計算
				atk=Puzzle.CalcStats(System.Convert.ToInt32(mdata.ATB),System.Convert.ToInt32(mdata.MAT),System.Convert.ToInt32(mdata.ATM),System.Convert.ToInt32(monster.Lv),System.Convert.ToInt32(mdata.MLV),monster.Mark,monster.AtkBonus,0x01);
				//装備攻撃力
				if(monster.EquipAy[0]!=0){
					// Equipment slot 0 feeds attack.
					EquipData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[monster.EquipAy[0]-1].ID);
					atk=atk+EquipData.AValue;
				}

				//攻撃回復力計算
				rhp=Puzzle.CalcStats(System.Convert.ToInt32(mdata.REB),System.Convert.ToInt32(mdata.MRE),System.Convert.ToInt32(mdata.REM),System.Convert.ToInt32(monster.Lv),System.Convert.ToInt32(mdata.MLV),monster.Mark,monster.RhpBonus,0x02);
				//装備回復力
				if(monster.EquipAy[2]!=0){
					// Equipment slot 2 feeds recovery, matching the slot used by the recovery
					// ordering.
					EquipData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[monster.EquipAy[2]-1].ID);
					rhp=rhp+EquipData.AValue;
				}
				//戦闘力計算
				fightTotal = GManData.GetFightPower(atk , rhp ,hp);
				
				// The combined fight power from GManData.GetFightPower is inverted against 100000,
				// so stronger monsters sort first within each in-use group. For example, 45000
				// becomes 055000. A total above 100000 no longer fits the six-digit width.
				targetName	= targetName +
					"_" + string.Format("{0:000000}", (100000-fightTotal))  +
					"_" + string.Format("{0:0000}", mdata.ID) +
					"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial2) + 
					"_" + string.Format("{0:0000000000}", mSoldierIconArray[i].mSerial) + 	// 0-(10-n)桁埋め
					"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial3) + "_Soldier";  
				mSoldierIconArray[i].gameObject.name =targetName;

				// The icon displays the combined fight power rather than a single stat, matching
				// what the key ranks by.
				mSoldierIconArray[i].ShowSenTouRyoku(fightTotal);
			}
		}
	
		if( mSoldierIconEmpty != null){
			// The empty placeholder uses the same fixed key as the recovery ordering; its 0000
			// group alone places it first.
			mSoldierIconEmpty.gameObject.name = "0000_100000_0000_0000000000_Soldier";
		}
		if( mSoldierIconExtend != null ){					// モンスター拡張
            mSoldierIconExtend.gameObject.name = "0003_100000_0000_0000000000_Soldier";
		}
		// The grid is repositioned once after the loop, as in the recovery ordering.
		mGridPanel.Reposition();
	}
	//-----
	//名前で並び替え  【編成リストで使用　レベル順】
	void SortNameForSoldierList()
	{
		string				targetName;
		TSaveItem			monster;
		TFileMonsterDataC	mdata;
		TFileEquipDataC		EquipData;
		// These totals are declared outside the loop, but each is reset and recomputed for every
		// icon before use.
		int					fightTotal =0;
		int					atk=0;
		int					hp=0;
		int					rhp=0;

		for ( int i = 0; i < mSoldierIconArray.Length; ++i )
		{
			if( mSoldierIconArray[i] != null )
			{
				monster	= GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex];
				// This repeats the saved-item lookup through the same mIndex, so mdata always
				// belongs to the same monster as monster.
				mdata	= TFileMonster.Self.mMonster.FindData( GManData.mPlayer.ItemAy[ mSoldierIconArray[i].mIndex ].ID );

				targetName	= string.Empty;
				if ( mSoldierIconArray[i].mUsed ) { // (使用中)？
					targetName	= string.Format("{0:0000}", 1);
				} else {
					targetName	= string.Format("{0:0000}", 2);
				} 
				
				string per = string.Empty;
				// An SEM of 0 is written as 1000, so monsters without an SEM value sort after
				// those with values 1 to 999. This field comes right after the in-use group and
				// outranks fight power.
				if ( mdata.SEM == 0 ){
					per = string.Format( "{0:0000}", 1000);
				} else {
					per = string.Format( "{0:0000}", mdata.SEM);
				}

				hp = 0;
				// The zeroing just before this call is overwritten at once; the computed value is
				// what counts.
				hp = Puzzle.CalcStats(System.Convert.ToInt32(mdata.HP),System.Convert.ToInt32(mdata.MHP),System.Convert.ToInt32(mdata.HPM),System.Convert.ToInt32(monster.Lv),System.Convert.ToInt32(mdata.MLV),monster.Mark,monster.HpBonus,0x00);
				//装備HP
				if(monster.EquipAy[1]!=0){
					EquipData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[monster.EquipAy[1]-1].ID);
					hp=hp+EquipData.AValue;
				}
				
				//攻撃力計算
				atk = 0;
				atk=Puzzle.CalcStats(System.Convert.ToInt32(mdata.ATB),System.Convert.ToInt32(mdata.MAT),System.Convert.ToInt32(mdata.ATM),System.Convert.ToInt32(monster.Lv),System.Convert.ToInt32(mdata.MLV),monster.Mark,monster.AtkBonus,0x01);
				//装備攻撃力
				if(monster.EquipAy[0]!=0){
					EquipData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[monster.EquipAy[0]-1].ID);
					atk=atk+EquipData.AValue;
				}
				
				//攻撃回復力計算
				rhp = 0;
				rhp=Puzzle.CalcStats(System.Convert.ToInt32(mdata.REB),System.Convert.ToInt32(mdata.MRE),System.Convert.ToInt32(mdata.REM),System.Convert.ToInt32(monster.Lv),System.Convert.ToInt32(mdata.MLV),monster.Mark,monster.RhpBonus,0x02);
				//装備回復力
				if(monster.EquipAy[2]!=0){
					EquipData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[monster.EquipAy[2]-1].ID);
					rhp=rhp+EquipData.AValue;
				}
				//戦闘力計算
				fightTotal = GManData.GetFightPower(atk , rhp ,hp);

				// Field order is in-use group, SEM, five-digit ID, then inverted fight power.
				// Monsters sharing SEM and ID are therefore ordered strongest first, and the
				// serials break any remaining tie.
				targetName	= targetName +
							  "_" + per +
							  "_" + string.Format("{0:00000}", mdata.ID) +
							  "_" + string.Format("{0:000000}", (100000-fightTotal))  +
							  "_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial2) + 
							  "_" + string.Format("{0:0000000000}", mSoldierIconArray[i].mSerial) + 	// 0-(10-n)桁埋め
							  "_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial3) + "_Soldier";  
				mSoldierIconArray[i].gameObject.name =targetName;

				// Each generated key is written to the Unity console, once per icon on every call.
				Debug.Log(mSoldierIconArray[i].gameObject.name );
				// Although fight power shapes the order, the icon displays level and EMK instead.
				mSoldierIconArray[i].ShowLV( GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].Lv ,
											  GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].EMK );
			}
		}
		
		if( mSoldierIconEmpty != null )
		{
			// These placeholder keys follow this list's wider field layout, but their first group
			// already fixes their place.
			mSoldierIconEmpty.gameObject.name = "0000_0000_00000_000000_000_0000000000_000_Soldier";
		}
		if( mSoldierIconExtend != null )
		{									// モンスター拡張
            mSoldierIconExtend.gameObject.name = "0003_0000_00000_000000_000_0000000000_000_Soldier";
		}
		mGridPanel.Reposition();
	}
	
	//**************************************************************************
	//名前で並び替え 【合成】
	void SortNameForPowerMix()
	{
        string				targetName;
		TFileMonsterDataC	mdata;
		TFileMonsterDataC	msdata;
		
		// Every key compares against the selected icon, so mSelected must be a valid index. If it
		// is negative, the method returns before renaming anything or repositioning.
		if ( mSelected < 0 )
		{
			return;
		}
		
		// An index past the array end also returns early, leaving all names as they were.
		if ( mSelected >= mSoldierIconArray.Length )
		{
			return;
		}

        for ( int i = 0; i < mSoldierIconArray.Length; ++i )
        {
            if( mSoldierIconArray[i] != null )
            {
				targetName		= string.Empty;
				// The groups are swapped here: unused icons get 0001 and sort ahead of in-use
				// ones, the reverse of the lists above.
				if ( mSoldierIconArray[i].mUsed ) { // 使用中？
					targetName	= string.Format("{0:0000}", 2);
				} else {
					targetName	= string.Format("{0:0000}", 1);
				}
                
				// msdata is the selected monster's base data. It is fetched again on each pass but
				// does not depend on i. The selected icon is compared with itself too, so it
				// matches on every criterion that checks msdata.
				msdata = TFileMonster.Self.mMonster.FindData( GManData.mPlayer.ItemAy[ mSoldierIconArray[mSelected].mIndex ].ID );
				mdata	= TFileMonster.Self.mMonster.FindData( GManData.mPlayer.ItemAy[ mSoldierIconArray[i].mIndex ].ID );
				
				string same = string.Empty;
				// A matching SEM gives 0001. After the in-use group, this is the strongest pull
				// toward the front.
				if ( mdata.SEM == msdata.SEM ){
					same = string.Format("{0:0000}", 1);
				} else {
					same = string.Format("{0:0000}", 2);
				}         
				
				string emp = string.Empty;
				// emp is 0001 only for group 8 monsters whose EME equals the selected monster's;
				// group 8 alone is not enough.
				if ( mdata.GRP == 8 && mdata.EME == msdata.EME){
					emp = string.Format("{0:0000}", 1);
				} else {
					emp = string.Format("{0:0000}", 2);
				} 
				
				string soul =string.Empty;
				// Group 6 monsters get 0001 here regardless of any match with the selected
				// monster.
				if( mdata.GRP == 6 ) {			// 特殊モンスター（種封玉）
					soul = string.Format("{0:0000}", 1);
				} else {
					soul = string.Format("{0:0000}", 2);
				}

				string emm = string.Empty;
				// Any monster sharing the selected monster's EME gets 0001, whatever its group.
				// After that, the EME value itself and then ID decide.
				if ( mdata.EME == msdata.EME ){
					emm = string.Format("{0:0000}", 1);
				} else {
					emm = string.Format("{0:0000}", 2);
				}

                // Example with the selected monster at SEM 10 and EME 3. An unused group 8 monster
                // with SEM 10 and EME 3 starts 0001_0001_0001_0002_0001. An unused group 6 monster
                // with SEM 11 and EME 5 starts 0001_0002_0002_0001_0002. The first sorts ahead
                // because the second field already differs.
                mSoldierIconArray[i].gameObject.name =	targetName +
														"_" + same +
														"_" + emp +
														"_" + soul + 
														"_" + emm + 

														"_" + string.Format("{0:0000}", mdata.EME ) +
														"_" + string.Format("{0:0000}", mdata.ID ) +
														"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial2) + 
														"_" + string.Format("{0:0000000000}", mSoldierIconArray[i].mSerial) + 	// 0-(10-n)桁埋め
														"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial3) + "_Soldier";  
                                  
				// The icon label shows level and EMK; none of the match flags are displayed.
				mSoldierIconArray[i].ShowLV( GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].Lv,
											  GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].EMK);
            }
        }
        
        if( mSoldierIconEmpty != null )
        {
			// The empty icon's key has fewer fields than a monster key, yet its first group 0000
			// already settles the comparison.
			mSoldierIconEmpty.gameObject.name = "0000_0000_0000_0000_0000_0000_0000000000_Soldier";
		}
        if( mSoldierIconExtend != null )
        {									// モンスター拡張
            mSoldierIconExtend.gameObject.name = "0003_0000_0000_0000_0000_0000_0000000000_Soldier";
		}
		// Repositioning happens only when the selection check passed.
		mGridPanel.Reposition();
	}
	
	//**************************************************************************
	//名前で並び替え 【魂解放】
	void SortNameForOpenSoul()
	{
		string				targetName;
		TFileMonsterDataC	mdata;
		TFileMonsterDataC	msdata;
		
		// The same selection bounds apply as in the mix ordering; a negative index renames
		// nothing.
		if ( mSelected < 0 )
		{
			return;
		}
		
		if ( mSelected >= mSoldierIconArray.Length )
		{
			// An out-of-range selection returns early, so the grid is not repositioned either.
			return;
		}
		
		for ( int i = 0; i < mSoldierIconArray.Length; ++i )
		{
			if( mSoldierIconArray[i] != null )
			{
				targetName		= string.Empty;
				if ( mSoldierIconArray[i].mUsed ) {	// 使用中？
					// Unused icons get 0001 here as well, putting them ahead of in-use ones.
					targetName	= string.Format("{0:0000}", 2);
				} else {
					targetName	= string.Format("{0:0000}", 1);
				}
		
				// The selected monster's base data is again looked up on every pass, with the same
				// result each time.
				msdata = TFileMonster.Self.mMonster.FindData( GManData.mPlayer.ItemAy[ mSoldierIconArray[mSelected].mIndex ].ID );
				mdata = TFileMonster.Self.mMonster.FindData( GManData.mPlayer.ItemAy[ mSoldierIconArray[i].mIndex ].ID );
				
				string skd = string.Empty;
				// skd is 0001 when SKD equals C_SellMax. Because this field comes first after the
				// in-use group, it outranks every comparison with the selected monster.
				if ( mdata.SKD == C_SellMax ){
					skd = string.Format("{0:0000}", 1);
				} else {
					skd = string.Format("{0:0000}", 2);
				}
				
				string same = string.Empty;
				if ( mdata.SEM == msdata.SEM ){
					same = string.Format("{0:0000}", 1);
				} else {
					same = string.Format("{0:0000}", 2);
				}         
				
				string emp = string.Empty;
				if ( mdata.GRP == 8 && mdata.EME == msdata.EME ){
					emp = string.Format("{0:0000}", 1);
				} else {
					emp = string.Format("{0:0000}", 2);
				} 
				
				string soul =string.Empty;
				// Group 6 monsters are pulled forward, as in the mix ordering.
				if( mdata.GRP == 6 ) {			// 特殊モンスター（種封玉）
					soul = string.Format("{0:0000}", 1);
				} else {
					soul = string.Format("{0:0000}", 2);
				}

				string emm = string.Empty;
				if ( mdata.EME == msdata.EME ){
					emm = string.Format("{0:0000}", 1);
				} else {
					emm = string.Format("{0:0000}", 2);
				}

				// The layout matches the mix ordering, with skd inserted straight after the in-use
				// group.
				mSoldierIconArray[i].gameObject.name = 	targetName +
														"_" + skd + 
														"_" + same +
														"_" + emp + 
														"_" + soul +
														"_" + emm +
														"_" + string.Format("{0:0000}", mdata.EME ) +
														"_" + string.Format("{0:0000}", mdata.ID ) +
														"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial2) + 
														"_" + string.Format("{0:0000000000}", mSoldierIconArray[i].mSerial) + 	// 0-(10-n)桁埋め
														"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial3) + "_Soldier";  
                                  
				// Level and EMK are shown, not the flags that drive the order.
				mSoldierIconArray[i].ShowLV( GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].Lv,
											  GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].EMK);
			}
		}
		
		if( mSoldierIconEmpty != null )
		{
			mSoldierIconEmpty.gameObject.name = "0000_0000_0000_0000_0000_0000_0000000000_Soldier";
		}
		if( mSoldierIconExtend != null )
		{									// モンスター拡張
            mSoldierIconExtend.gameObject.name = "0003_0000_0000_0000_0000_0000_0000000000_Soldier";
		}
		mGridPanel.Reposition();
	}
	
	//**************************************************************************
	//名前で並び替え 【特殊効果】
	public void SortNameByWake()
	{
        string				targetName;
        TFileMonsterDataC	mdata;
		TSaveItem			stat;
		// total is assigned afresh for each icon before it is read, so its starting value never
		// reaches a key.
		int					total = 0;

		for ( int i = 0; i < mSoldierIconArray.Length; ++i )
		{
			if( mSoldierIconArray[i] != null )
			{
				targetName		= string.Empty;
				if ( mSoldierIconArray[i].mUsed ) {	// (使用中)？
					targetName	= string.Format("{0:0000}", 1);
				} else {
					targetName	= string.Format("{0:0000}", 2);
				} 

				// base値
				mdata	= TFileMonster.Self.mMonster.FindData( GManData.mPlayer.ItemAy[ mSoldierIconArray[i].mIndex ].ID );

				//覚醒値
				stat = GManData.mPlayer.ItemAy[ mSoldierIconArray[i].mIndex ];		
				// The three bonuses are summed and inverted against 10000, so larger totals come
				// first. For example, 150 becomes 9850, written as 09850. The five-digit field
				// holds totals between 0 and 10000.
				total = stat.HpBonus + stat.AtkBonus + stat.RhpBonus;

                mSoldierIconArray[i].gameObject.name = 	targetName +
														"_" + string.Format("{0:00000}", (10000-total)) +
														"_" + string.Format("{0:0000}", mdata.ID ) +
														"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial2) + 
														"_" + string.Format("{0:0000000000}", mSoldierIconArray[i].mSerial) + 	// 0-(10-n)桁埋め
														"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial3) + "_Soldier";  
                                  
				// The icon shows level and EMK rather than the bonus total used for ranking.
				mSoldierIconArray[i].ShowLV( GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].Lv,
											  GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].EMK);
            }
        }

        if( mSoldierIconEmpty != null )
        {
			// The placeholder keys are shorter than monster keys here; the first group still
			// decides their position.
			mSoldierIconEmpty.gameObject.name = "0000_0000_0000_0000000000_Soldier";
		}
        if( mSoldierIconExtend != null )
        {									// モンスター拡張
            mSoldierIconExtend.gameObject.name = "0003_0000_0000_0000000000_Soldier";
		}
		mGridPanel.Reposition();
	}
	
	//**************************************************************************
	//名前で並び替え 【資金調達】
	public void SortNameByMoney()
	{
        string				targetName;
        TFileMonsterDataC	mdata;

		for ( int i = 0; i < mSoldierIconArray.Length; ++i )
		{
			if( mSoldierIconArray[i] != null )
			{
				targetName		= string.Empty;
				if ( mSoldierIconArray[i].mUsed ) {	// (使用中)？
					targetName	= string.Format("{0:0000}", 1);
				} else {
					targetName	= string.Format("{0:0000}", 2);
				} 

				// base値
				mdata	= TFileMonster.Self.mMonster.FindData( GManData.mPlayer.ItemAy[ mSoldierIconArray[i].mIndex ].ID );

				// Group 7 monsters get 0001 and sort before other monsters in the same in-use
				// group. Inside each half, ID and the serials keep their order.
				if( mdata.GRP == 7 ) {			// 特殊モンスター（売却拡張）
                    mSoldierIconArray[i].gameObject.name = 	targetName +
															"_" + string.Format("{0:0000}", 1) +
															"_" + string.Format("{0:0000}", mdata.ID ) +
															"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial2) + 
															"_" + string.Format("{0:0000000000}", mSoldierIconArray[i].mSerial) + 	// 0-(10-n)桁埋め
															"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial3) + "_Soldier";  
                } else {
                    mSoldierIconArray[i].gameObject.name = 	targetName +
															"_" + string.Format("{0:0000}", 2) +
															"_" + string.Format("{0:0000}", mdata.ID ) +
															"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial2) + 
															"_" + string.Format("{0:0000000000}", mSoldierIconArray[i].mSerial) + 	// 0-(10-n)桁埋め
															"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial3) + "_Soldier";  
                }
                                  
				mSoldierIconArray[i].ShowLV( GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].Lv,
											  GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].EMK);
            }
        }

        if( mSoldierIconEmpty != null )
        {
			mSoldierIconEmpty.gameObject.name = "0000_0000_0000_0000000000_Soldier";
		}
        if( mSoldierIconExtend != null )
        {									// モンスター拡張
            mSoldierIconExtend.gameObject.name = "0003_0000_0000_0000000000_Soldier";
		}
		// This method repositions through the UIGrid component on mGridPanelFrame rather than
		// through mGridPanel, as do the remaining methods below.
		mGridPanelFrame.GetComponent<UIGrid>().Reposition();
	}
	
	
	//**************************************************************************
	//名前で並び替え 【部品】
	public void SortNameByParts()
	{
        string				targetName;
        TFileMonsterDataC	mdata;

		for ( int i = 0; i < mSoldierIconArray.Length; ++i )
		{
			if( mSoldierIconArray[i] != null )
			{
				targetName		= string.Empty;
				if ( mSoldierIconArray[i].mUsed ) {	// (使用中)？
					targetName	= string.Format("{0:0000}", 1);
				} else {
					targetName	= string.Format("{0:0000}", 2);
				} 

				// base値
				mdata	= TFileMonster.Self.mMonster.FindData( GManData.mPlayer.ItemAy[ mSoldierIconArray[i].mIndex ].ID );

				// Group 5 monsters get 0001 and are listed first within their in-use group.
				if( mdata.GRP == 5 ) {			// 素材モンスター
                    mSoldierIconArray[i].gameObject.name = 	targetName +
															"_" + string.Format("{0:0000}", 1) +
															"_" + string.Format("{0:0000}", mdata.ID ) +
															"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial2) + 
															"_" + string.Format("{0:0000000000}", mSoldierIconArray[i].mSerial) + 	// 0-(10-n)桁埋め
															"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial3) + "_Soldier";  
                } else {
                    mSoldierIconArray[i].gameObject.name = 	targetName +
															"_" + string.Format("{0:0000}", 2) +
															"_" + string.Format("{0:0000}", mdata.ID ) +
															"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial2) + 
															"_" + string.Format("{0:0000000000}", mSoldierIconArray[i].mSerial) + 	// 0-(10-n)桁埋め
															"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial3) + "_Soldier";  
                }
                                  
				mSoldierIconArray[i].ShowLV( GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].Lv,
											  GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].EMK);
            }
        }
        
        if( mSoldierIconEmpty != null )
        {
			mSoldierIconEmpty.gameObject.name = "0000_0000_0000_0000000000_Soldier";
		}
        if( mSoldierIconExtend != null )
        {									// モンスター拡張
            mSoldierIconExtend.gameObject.name = "0003_0000_0000_0000000000_Soldier";
		}
		// Repositioning goes through the frame's UIGrid component, as in the sale ordering.
		mGridPanelFrame.GetComponent<UIGrid>().Reposition();
	}
	
	//**************************************************************************
	//名前で並び替え 【種封玉】
	public void SortNameByExp()
	{
		string				targetName;
		TFileMonsterDataC	mdata;

		for ( int i = 0; i < mSoldierIconArray.Length; ++i )
		{
			if( mSoldierIconArray[i] != null )
			{
				targetName		= string.Empty;
				if ( mSoldierIconArray[i].mUsed ) {	// (使用中)？
					targetName	= string.Format("{0:0000}", 1);
				} else {
					targetName	= string.Format("{0:0000}", 2);
				} 

				// base値
				mdata	= TFileMonster.Self.mMonster.FindData( GManData.mPlayer.ItemAy[ mSoldierIconArray[i].mIndex ].ID );

				// Group 6 monsters get 0001 and come first within their in-use group.
				if( mdata.GRP == 6 ) {			// 特殊モンスター（種封玉）
                    mSoldierIconArray[i].gameObject.name = 	targetName +
															"_" + string.Format("{0:0000}", 1) +
															"_" + string.Format("{0:0000}", mdata.ID ) +
															"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial2) + 
															"_" + string.Format("{0:0000000000}", mSoldierIconArray[i].mSerial) + 	// 0-(10-n)桁埋め
															"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial3) + "_Soldier";  
                } else {
                    mSoldierIconArray[i].gameObject.name = 	targetName +
															"_" + string.Format("{0:0000}", 2) +
															"_" + string.Format("{0:0000}", mdata.ID ) +
															"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial2) + 
															"_" + string.Format("{0:0000000000}", mSoldierIconArray[i].mSerial) + 	// 0-(10-n)桁埋め
															"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial3) + "_Soldier";  
                }
                                  
				mSoldierIconArray[i].ShowLV( GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].Lv,
											  GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].EMK);
            }
        }

        if( mSoldierIconEmpty != null )
        {
			mSoldierIconEmpty.gameObject.name = "0000_0000_0000_0000000000_Soldier";
		}
        if( mSoldierIconExtend != null )
        {									// モンスター拡張
            mSoldierIconExtend.gameObject.name = "0003_0000_0000_0000000000_Soldier";
		}
		// The frame's UIGrid component is repositioned after all keys are written.
		mGridPanelFrame.GetComponent<UIGrid>().Reposition();
	}
	
	//**************************************************************************
	//名前で並び替え 【閉鎖中】
	public void SortNameByLock()
	{
        string				targetName;
        TFileMonsterDataC	mdata;

		for ( int i = 0; i < mSoldierIconArray.Length; ++i )
		{
			if( mSoldierIconArray[i] != null )
			{
				targetName		= string.Empty;
				if ( mSoldierIconArray[i].mUsed ) {	// (使用中)？
					targetName	= string.Format("{0:0000}", 1);
				} else {
					targetName	= string.Format("{0:0000}", 2);
				} 

				// base値
				mdata	= TFileMonster.Self.mMonster.FindData( GManData.mPlayer.ItemAy[ mSoldierIconArray[i].mIndex ].ID );

				// The lock flag is read from the icon itself, not from base data; here mdata only
				// supplies the ID field.
				if( mSoldierIconArray[i].mLocked ) {	// (閉鎖中)？
                    mSoldierIconArray[i].gameObject.name = 	targetName +
															"_" + string.Format("{0:0000}", 1) +
															"_" + string.Format("{0:0000}", mdata.ID ) +
															"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial2) + 
															"_" + string.Format("{0:0000000000}", mSoldierIconArray[i].mSerial) + 	// 0-(10-n)桁埋め
															"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial3) + "_Soldier";  
                } else {
                    mSoldierIconArray[i].gameObject.name = 	targetName +
															"_" + string.Format("{0:0000}", 2) +
															"_" + string.Format("{0:0000}", mdata.ID ) +
															"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial2) + 
															"_" + string.Format("{0:0000000000}", mSoldierIconArray[i].mSerial) + 	// 0-(10-n)桁埋め
															"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial3) + "_Soldier";  
                }
                                  
				mSoldierIconArray[i].ShowLV( GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].Lv,
											  GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].EMK);
            }
        }

        if( mSoldierIconEmpty != null )
        {
			mSoldierIconEmpty.gameObject.name = "0000_0000_0000_0000000000_Soldier";
		}
        if( mSoldierIconExtend != null )
        {									// モンスター拡張
            mSoldierIconExtend.gameObject.name = "0003_0000_0000_0000000000_Soldier";
		}
		// The frame's grid is repositioned, as in the other flag-based orderings.
		mGridPanelFrame.GetComponent<UIGrid>().Reposition();
	}
	
	//**************************************************************************
	//名前で並び替え 【支配値】
	public void SortNameByDominance()
	{
		string				targetName;
		TFileMonsterDataC	mdata;

		for ( int i = 0; i < mSoldierIconArray.Length; ++i )
		{
			if( mSoldierIconArray[i] != null )
			{
				targetName		= string.Empty;
				if ( mSoldierIconArray[i].mUsed ) {	// (使用中)？
					targetName	= string.Format("{0:0000}", 1);
				} else {
					targetName	= string.Format("{0:0000}", 2);
				} 

				// base値
				mdata	= TFileMonster.Self.mMonster.FindData( GManData.mPlayer.ItemAy[ mSoldierIconArray[i].mIndex ].ID );

                    // Subtracting GVR from 1000 ranks larger GVR first. For example, GVR 25
                    // becomes 0975. The four-digit field stays that width only while GVR is
                    // between 0 and 1000.
                    mSoldierIconArray[i].gameObject.name = 	targetName +
															"_" + string.Format("{0:0000}", (1000-mdata.GVR)) +		//1000-支配値で昇順に
															"_" + string.Format("{0:0000}", mdata.ID ) +
															"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial2) + 
															"_" + string.Format("{0:0000000000}", mSoldierIconArray[i].mSerial) + 	// 0-(10-n)桁埋め
															"_" + string.Format("{0:000}", mSoldierIconArray[i].mSerial3) + "_Soldier";  
                                  
				// The icon displays the raw GVR from base data, the same value the key inverts.
				mSoldierIconArray[i].ShowDominance( mdata.GVR );
            }
        }

        if( mSoldierIconEmpty != null )
        {
			mSoldierIconEmpty.gameObject.name = "0000_0000_0000_0000000000_Soldier";
		}
        if( mSoldierIconExtend != null )
        {									// モンスター拡張
            mSoldierIconExtend.gameObject.name = "0003_0000_0000_0000000000_Soldier";
		}
		// As with the other later orderings, the grid on mGridPanelFrame is repositioned once the
		// names are complete.
		mGridPanelFrame.GetComponent<UIGrid>().Reposition();
	}
	
}
