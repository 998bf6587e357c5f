/*
 * Turns skill-table entries into numbers that battle code reads from per-attribute float arrays
 * indexed by eHumAttr. AddPassive looks a skill up by ID and lets debug UI values override its
 * fields. It then branches on the effect ID, picks which array slots to raise from the holder's
 * element, kind, camp or sex, and marks each touched slot in a parallel bool array. The buff half
 * keeps one PuzzleBuff per caster slot in a character's mSkillBuff: AddBuff refuses a second copy
 * of an effect and stores the entry, UpdateBuff rebuilds mBuff from every stored entry, and
 * ReduceBuffRound counts entries down, runs RoundEndClearBuff on each expiring one before clearing
 * it, then rebuilds. AddAwakeSkillNum instead adds flat amounts straight onto a character's stats
 * once its awakening conditions hold. Shared state is the arrays and PuzzleHum objects passed in,
 * plus the Puzzle, TFileSkill, TAwakeSkill and TMainUIManger singletons.
 */
using System;
using UnityEngine;

/// <summary>
/// The class has no fields and every member is static. All state it reads or writes lives in the
/// PuzzleHum objects and arrays that callers hand in, or in the singletons it reaches directly.
/// Results depend only on those inputs and on singleton contents at the time of the call. Two calls
/// on the same arrays therefore interact only through the values already stored in them.
/// </summary>
public class PuzzleSkill
{
  /* 可以計算屬性的Skill
  [PuzzleHum]
  501 : 該屬性血量倍率提升
  502 : 該屬性攻擊倍率提升
  503 : 該屬性回復倍率提升
  504 : 該屬性血量,攻擊倍率提升
  505 : 該屬性血量,回復倍率提升
  506 : 該屬性攻擊,回復倍率提升
  507 : 該屬性血量,攻擊,回復倍率提升
  508 : 該Kind(屬性)血量倍率提升
  509 : 該Kind(屬性)攻擊倍率提升
  510 : 該Kind(屬性)回復倍率提升
  511 : 該Kind(屬性)血量,攻擊倍率提升
  512 : 該Kind(屬性)血量,回復倍率提升
  513 : 該Kind(屬性)攻擊,回復倍率提升
  514 : 該Kind(屬性)血量,攻擊,回復倍率提升
  515 : 該陣營血量倍率提升
  516 : 該陣營攻擊倍率提升
  517 : 該陣營回復倍率提升
  518 : 該陣營血量,攻擊倍率提升
  519 : 該陣營血量,回復倍率提升
  520 : 該陣營攻擊,回復倍率提升
  521 : 該陣營血量,攻擊,回復倍率提升
  522 : 角色每攻擊一次扣自己血量（會依HpReducePerAtk的機率而增減)
  [Global]
  523 : 領導者該屬性攻擊倍率提升
  524 : 攻擊的角色每消除3以上一種顏色的附屬攻擊倍率提升
  525 : 攻擊的角色每消除4以上一種顏色的附屬攻擊倍率提升
  526 : 攻擊的角色每消除5以上一種顏色的附屬攻擊倍率提升
  527 : 攻擊的角色每Combo3附屬攻擊倍率提升
  528 : 攻擊的角色每Combo4附屬攻擊倍率提升
  529 : 攻擊的角色每Combo7附屬攻擊倍率提升
  530 : 攻擊的角色每Combo10附屬攻擊倍率提升

  531 : 該陣營,屬性血量倍率提升
  532 : 該陣營,屬性攻擊倍率提升
  533 : 該陣營,屬性回復倍率提升
  534 : 該陣營,屬性血量,攻擊倍率提升
  535 : 該陣營,屬性血量,回復倍率提升
  536 : 該陣營,屬性攻擊,回復倍率提升
  537 : 該陣營,屬性血量,攻擊,回復倍率提升
  */
  /// <summary>
  /// 離隊者被動技能
  /// </summary>
  public static void AddPassive(PuzzleHum iHum, ushort iSkillID, ref float[] iPassive, ref bool[] iAffect)
  {
    // Adds one skill's passive effect into the caller's arrays without clearing them first.
    // Calling it once per skill or per team member stacks every effect into the same iPassive and
    // iAffect. Both arrays are indexed by eHumAttr values and must be long enough for every slot
    // the branches below name, or the write throws. A skill ID of 0 means no skill and returns
    // before the table is touched, leaving both arrays as they were.
    if (iSkillID == 0) return;
    // The table lookup supplies Effect, which picks the branch below, and Modulus, RC and
    // SecSkillNum, which supply the amounts each branch writes. Most branches use Modulus alone.
    // The mixed branches further down take RC or SecSkillNum as a second factor, so a table row
    // must fill those fields for its effect to give the intended numbers.
    TFileSkillDataC skillData = TFileSkill.Self.mSkill.FindData(iSkillID);

    // A result whose ID is 0 is treated as a missing table entry. An unknown skill ID therefore
    // also leaves the arrays untouched instead of running a branch with empty data. The check
    // comes before the debug override, so the override cannot turn a missing skill into a working
    // one.
    if (skillData.ID == 0) return;

    //技能效果調整
    if (TMainUIManger.Self != null && DefineCenter.sDebugMode)
    {
      // Effect and Modulus are replaced only as a pair, and only when both UI values are nonzero.
      // If either is 0 the table values stay. This keeps a half-filled form from running a new
      // effect with the old amount, or the old effect with a new amount.
      if (TMainUIManger.Self.mUI.mSkillEffID != 0 && TMainUIManger.Self.mUI.mSkillModID != 0)
      {
        skillData.Effect = (ushort)TMainUIManger.Self.mUI.mSkillEffID;
        skillData.Modulus = (float)TMainUIManger.Self.mUI.mSkillModID;
      }
      // RC is overridden on its own. Branches 710 to 714 use RC as the HP factor, so changing it
      // alters their HP gain while their attack gain, which comes from Modulus, stays the same.
      if (TMainUIManger.Self.mUI.mTimeModID != 0)
      {
        skillData.RC = (byte)TMainUIManger.Self.mUI.mTimeModID;
      }
      // SecSkillNum is overridden on its own. Branches 685 to 704 and 725 to 728 pass it to
      // AddAttr as a second factor for HP or heal, so only those branches react to this field.
      if (TMainUIManger.Self.mUI.mSecSkillModID != 0)
      {
        skillData.SecSkillNum = (byte)TMainUIManger.Self.mUI.mSecSkillModID;
      }
    }
    //通用計算屬性被動技能

    switch (skillData.Effect)
    {
      // Unless a branch says otherwise, it applies skillData.Modulus through AddAttr, which
      // multiplies the slot's current value (floored to 1) by the factor and sets the matching
      // iAffect flag. An effect ID with no case here falls out of the switch and does nothing,
      // with no log. Effect 501 picks one MaxHp slot from the holder's element, and Bright maps to
      // the Light slots.
      case 501://該屬性血量倍率提升
        switch (iHum.mElement)
        {
          // Worked example: a Fire holder with Modulus 1.2 and an empty FireMaxHpRate slot gets
          // max(1, 0) × 1.2 = 1.2. A second 501 skill applied to the same arrays gives 1.2 × 1.2 =
          // 1.44. Bonuses on the same slot therefore compound by multiplication rather than adding
          // to 1.4.
          case ePuzzleElement.Fire: AddAttr(eHumAttr.FireMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Water: AddAttr(eHumAttr.WaterMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Wood: AddAttr(eHumAttr.WoodMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Dark: AddAttr(eHumAttr.DarkMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Bright: AddAttr(eHumAttr.LightMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          // An element outside the five handled ones writes nothing and only logs the holder's
          // name and element. Apart from the error log, the skill has no effect for that holder.
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mElement + ")");
            break;
        }
        break;
      // Attack bonuses by element use the three-argument AddAttr, which does not touch iAffect,
      // and then set the flag by hand in the same statement. Dropping that assignment would raise
      // the value but leave the slot unmarked as affected.
      case 502://該屬性攻擊倍率提升
        switch (iHum.mElement)
        {
          // The hand-set flag indexes iAffect with the plain enum value, while the four-argument
          // AddAttr first passes the value through a byte cast. For enum values under 256 both
          // land on the same index, so the two styles give the same result.
          case ePuzzleElement.Fire: AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true; break;
          case ePuzzleElement.Water: AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true; break;
          case ePuzzleElement.Wood: AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true; break;
          case ePuzzleElement.Dark: AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true; break;
          case ePuzzleElement.Bright: AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true; break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mElement + ")");
            break;
        }
        break;
      // Heal-rate counterpart of 501. It picks the MaxHealRate slot that matches the holder's
      // element and multiplies it by Modulus.
      case 503://該屬性回復倍率提升
        switch (iHum.mElement)
        {
          case ePuzzleElement.Fire: AddAttr(eHumAttr.FireMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Water: AddAttr(eHumAttr.WaterMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Wood: AddAttr(eHumAttr.WoodMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Dark: AddAttr(eHumAttr.DarkMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Bright: AddAttr(eHumAttr.LightMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          // Unlike most element switches here, this default neither writes nor logs. A holder with
          // an unhandled element simply gets no heal bonus, and nothing in the log shows it.
          default: break;
        }
        break;
      // Both slots receive the same Modulus and compound independently. Modulus 1.1 on empty slots
      // leaves FireMaxHpRate and FireAtkPer at 1.1 each. Here the AtkPer slot goes through the
      // four-argument AddAttr, so its flag is set automatically instead of by hand as in 502.
      case 504://該屬性血量,攻擊倍率提升
        switch (iHum.mElement)
        {
          case ePuzzleElement.Fire:
            AddAttr(eHumAttr.FireMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Water:
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Wood:
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Dark:
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Bright:
            AddAttr(eHumAttr.LightMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mElement + ")");
            break;
        }
        break;
      // HP and heal together for the holder's element. There is one AddAttr call per slot, both
      // with the same Modulus, and both flags are set.
      case 505://該屬性血量,回復倍率提升
        switch (iHum.mElement)
        {
          case ePuzzleElement.Fire:
            AddAttr(eHumAttr.FireMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Water:
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WaterMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Wood:
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Dark:
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Bright:
            AddAttr(eHumAttr.LightMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mElement + ")");
            break;
        }
        break;
      // Attack and heal together for the holder's element, with the same factor on both slots. An
      // unhandled element logs and writes neither.
      case 506://該屬性攻擊,回復倍率提升
        switch (iHum.mElement)
        {
          case ePuzzleElement.Fire:
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Water:
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WaterMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Wood:
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Dark:
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Bright:
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mElement + ")");
            break;
        }
        break;
      // All three stats for the holder's element. The three AddAttr calls are independent, so each
      // slot compounds on its own history, and three flags end up set.
      case 507://該屬性血量,攻擊,回復倍率提升
        switch (iHum.mElement)
        {
          case ePuzzleElement.Fire:
            AddAttr(eHumAttr.FireMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Water:
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WaterMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Wood:
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Dark:
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Bright:
            AddAttr(eHumAttr.LightMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mElement + ")");
            break;
        }
        break;
      // Kind-based HP rate. A holder whose kind is None gets nothing and no log, so None counts as
      // a normal "no kind" value rather than an error.
      case 508://該Kind(屬性)血量倍率提升
        switch (iHum.mKind)
        {
          case ePuzzleNpcKind.None:
            break;
          case ePuzzleNpcKind.Average://平均
            AddAttr(eHumAttr.KindAvgMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Support://輔助
            AddAttr(eHumAttr.KindSupMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Attack://攻擊
            AddAttr(eHumAttr.KindAtkMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Defence://防守
            AddAttr(eHumAttr.KindDefMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Spirit://心靈
            AddAttr(eHumAttr.KindSptMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Evolution://進化
            AddAttr(eHumAttr.KindEvoMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Strong://堅強
            AddAttr(eHumAttr.KindStgMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          // The log text says Element but prints mKind. It fires only for kind values outside None
          // and the seven named kinds, and writes nothing to either array.
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mKind + ")");
            break;
        }
        break;
      // Kind-based attack rate. It dispatches exactly like 508 but writes the AtkRate slots, and
      // None again gets nothing.
      case 509://該Kind(屬性)攻擊倍率提升
        switch (iHum.mKind)
        {
          case ePuzzleNpcKind.None:
            break;
          case ePuzzleNpcKind.Average://平均
            AddAttr(eHumAttr.KindAvgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Support://輔助
            AddAttr(eHumAttr.KindSupAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Attack://攻擊
            AddAttr(eHumAttr.KindAtkAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Defence://防守
            AddAttr(eHumAttr.KindDefAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Spirit://心靈
            AddAttr(eHumAttr.KindSptAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Evolution://進化
            AddAttr(eHumAttr.KindEvoAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Strong://堅強
            AddAttr(eHumAttr.KindStgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mKind + ")");
            break;
        }
        break;
      // Kind-based heal rate. It dispatches exactly like 508 but writes the MaxHealRate slots.
      case 510://該Kind(屬性)回復倍率提升
        switch (iHum.mKind)
        {
          case ePuzzleNpcKind.None:
            break;
          case ePuzzleNpcKind.Average://平均
            AddAttr(eHumAttr.KindAvgMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Support://輔助
            AddAttr(eHumAttr.KindSupMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Attack://攻擊
            AddAttr(eHumAttr.KindAtkMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Defence://防守
            AddAttr(eHumAttr.KindDefMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Spirit://心靈
            AddAttr(eHumAttr.KindSptMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Evolution://進化
            AddAttr(eHumAttr.KindEvoMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Strong://堅強
            AddAttr(eHumAttr.KindStgMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mKind + ")");
            break;
        }
        break;
      // Kind HP and attack together. Both slots for the holder's kind get the same Modulus: with
      // 1.15 on empty slots, KindAtkMaxHpRate and KindAtkAtkRate both become 1.15 for an
      // Attack-kind holder.
      case 511://該Kind(屬性)血量,攻擊倍率提升
        switch (iHum.mKind)
        {
          case ePuzzleNpcKind.None:
            break;
          case ePuzzleNpcKind.Average://平均
            AddAttr(eHumAttr.KindAvgMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindAvgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Support://輔助
            AddAttr(eHumAttr.KindSupMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindSupAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Attack://攻擊
            AddAttr(eHumAttr.KindAtkMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindAtkAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Defence://防守
            AddAttr(eHumAttr.KindDefMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindDefAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Spirit://心靈
            AddAttr(eHumAttr.KindSptMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindSptAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Evolution://進化
            AddAttr(eHumAttr.KindEvoMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindEvoAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Strong://堅強
            AddAttr(eHumAttr.KindStgMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindStgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mKind + ")");
            break;
        }
        break;
      // Kind HP and heal together for the holder's kind. Each slot is multiplied separately and
      // flagged.
      case 512://該Kind(屬性)血量,回復倍率提升
        switch (iHum.mKind)
        {
          case ePuzzleNpcKind.None:
            break;
          case ePuzzleNpcKind.Average://平均
            AddAttr(eHumAttr.KindAvgMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindAvgMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Support://輔助
            AddAttr(eHumAttr.KindSupMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindSupMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Attack://攻擊
            AddAttr(eHumAttr.KindAtkMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindAtkMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Defence://防守
            AddAttr(eHumAttr.KindDefMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindDefMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Spirit://心靈
            AddAttr(eHumAttr.KindSptMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindSptMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Evolution://進化
            AddAttr(eHumAttr.KindEvoMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindEvoMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Strong://堅強
            AddAttr(eHumAttr.KindStgMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindStgMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mKind + ")");
            break;
        }
        break;
      // Kind attack and heal together for the holder's kind, with the same factor on both slots.
      case 513://該Kind(屬性)攻擊,回復倍率提升
        switch (iHum.mKind)
        {
          case ePuzzleNpcKind.None:
            break;
          case ePuzzleNpcKind.Average://平均
            AddAttr(eHumAttr.KindAvgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindAvgMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Support://輔助
            AddAttr(eHumAttr.KindSupAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindSupMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Attack://攻擊
            AddAttr(eHumAttr.KindAtkAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindAtkMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Defence://防守
            AddAttr(eHumAttr.KindDefAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindDefMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Spirit://心靈
            AddAttr(eHumAttr.KindSptAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindSptMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Evolution://進化
            AddAttr(eHumAttr.KindEvoAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindEvoMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Strong://堅強
            AddAttr(eHumAttr.KindStgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindStgMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mKind + ")");
            break;
        }
        break;
      // All three kind slots for the holder's kind, each raised by Modulus. None still skips
      // everything.
      case 514://該Kind(屬性)血量,攻擊,回復倍率提升
        switch (iHum.mKind)
        {
          case ePuzzleNpcKind.None:
            break;
          case ePuzzleNpcKind.Average://平均
            AddAttr(eHumAttr.KindAvgMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindAvgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindAvgMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Support://輔助
            AddAttr(eHumAttr.KindSupMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindSupAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindSupMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Attack://攻擊
            AddAttr(eHumAttr.KindAtkMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindAtkAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindAtkMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Defence://防守
            AddAttr(eHumAttr.KindDefMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindDefAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindDefMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Spirit://心靈
            AddAttr(eHumAttr.KindSptMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindSptAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindSptMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Evolution://進化
            AddAttr(eHumAttr.KindEvoMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindEvoAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindEvoMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Strong://堅強
            AddAttr(eHumAttr.KindStgMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindStgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindStgMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mKind + ")");
            break;
        }
        break;
      // Camp-based HP rate. Shu, Wei and Wu each have their own slot, and every other camp value
      // shares the Other slot.
      case 515://該陣營血量倍率提升
        switch (iHum.mCamp)
        {
          case ePuzzleCamp.Shu: AddAttr(eHumAttr.ShuMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleCamp.Wei: AddAttr(eHumAttr.WeiMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleCamp.Wu: AddAttr(eHumAttr.WuMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          // The default writes to the Other slot instead of logging, so the camp switches never
          // drop a skill. A newly named camp without its own case will land in Other.
          default: AddAttr(eHumAttr.OtherMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
        }
        break;
      // Camp-based attack rate, dispatched like 515. Unmatched camps raise OtherAtkRate.
      case 516://該陣營攻擊倍率提升
        switch (iHum.mCamp)
        {
          case ePuzzleCamp.Shu: AddAttr(eHumAttr.ShuAtkRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleCamp.Wei: AddAttr(eHumAttr.WeiAtkRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleCamp.Wu: AddAttr(eHumAttr.WuAtkRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          default: AddAttr(eHumAttr.OtherAtkRate, skillData.Modulus, ref iPassive, ref iAffect); break;
        }
        break;
      // Camp-based heal rate, dispatched like 515. Unmatched camps raise OtherMaxHealRate.
      case 517://該陣營回復倍率提升
        switch (iHum.mCamp)
        {
          case ePuzzleCamp.Shu: AddAttr(eHumAttr.ShuMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleCamp.Wei: AddAttr(eHumAttr.WeiMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleCamp.Wu: AddAttr(eHumAttr.WuMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          default: AddAttr(eHumAttr.OtherMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
        }
        break;
      // Camp HP and attack together. An unmatched camp gets both Other slots, so every holder
      // gains two slots here.
      case 518://該陣營血量,攻擊倍率提升
        switch (iHum.mCamp)
        {
          case ePuzzleCamp.Shu:
            AddAttr(eHumAttr.ShuMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.ShuAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleCamp.Wei:
            AddAttr(eHumAttr.WeiMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WeiAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleCamp.Wu:
            AddAttr(eHumAttr.WuMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WuAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            AddAttr(eHumAttr.OtherMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.OtherAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
        }
        break;
      // Camp HP and heal together. There is one call per slot with the same Modulus.
      case 519://該陣營血量,回復倍率提升
        switch (iHum.mCamp)
        {
          case ePuzzleCamp.Shu:
            AddAttr(eHumAttr.ShuMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.ShuMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleCamp.Wei:
            AddAttr(eHumAttr.WeiMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WeiMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleCamp.Wu:
            AddAttr(eHumAttr.WuMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WuMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            AddAttr(eHumAttr.OtherMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.OtherMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
        }
        break;
      // Camp attack and heal together. Unmatched camps raise the two Other slots.
      case 520://該陣營攻擊,回復倍率提升
        switch (iHum.mCamp)
        {
          case ePuzzleCamp.Shu:
            AddAttr(eHumAttr.ShuAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.ShuMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleCamp.Wei:
            AddAttr(eHumAttr.WeiAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WeiMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleCamp.Wu:
            AddAttr(eHumAttr.WuAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WuMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            AddAttr(eHumAttr.OtherAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.OtherMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
        }
        break;
      // All three camp slots, each raised by the same Modulus. Every holder ends with three flags
      // set, whatever its camp.
      case 521://該陣營血量,攻擊,回復倍率提升
        switch (iHum.mCamp)
        {
          case ePuzzleCamp.Shu:
            AddAttr(eHumAttr.ShuMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.ShuAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.ShuMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleCamp.Wei:
            AddAttr(eHumAttr.WeiMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WeiAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WeiMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleCamp.Wu:
            AddAttr(eHumAttr.WuMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WuAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WuMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            AddAttr(eHumAttr.OtherMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.OtherAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.OtherMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
        }
        break;
      // This effect is not tied to element, kind or camp. Every holder of the skill raises the
      // single HpReducePerAtkAdd slot through AddAttr.
      case 522://角色每攻擊一次扣自己血量（會依HpReducePerAtk的機率而增減)
        AddAttr(eHumAttr.HpReducePerAtkAdd, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      // Reads the element of Puzzle.Self.mPetBtn[0], not the holder's own, so every holder raises
      // the same WeaponAtkRate slot. It needs Puzzle.Self to exist and mPetBtn to have at least
      // one entry. An unhandled element there writes nothing and logs nothing.
      case 523://領導者該屬性攻擊倍率提升
        switch (Puzzle.Self.mPetBtn[0].mElement)
        {
          case ePuzzleElement.Fire: AddAttr(eHumAttr.FireWeaponAtkRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Water: AddAttr(eHumAttr.WaterWeaponAtkRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Wood: AddAttr(eHumAttr.WoodWeaponAtkRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Dark: AddAttr(eHumAttr.DarkWeaponAtkRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Bright: AddAttr(eHumAttr.LightWeaponAtkRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          default: break;
        }
        break;
      // Effects 524 to 530 each raise one fixed slot, whoever holds them. The clear counts in
      // their names are not checked here; only the factor is stored, for later reads of those
      // slots.
      case 524://攻擊的角色每消除3以上一種顏色的附屬傷害倍率提升
        AddAttr(eHumAttr.Clear3ColorAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      case 525://攻擊的角色每消除4以上一種顏色的附屬傷害倍率提升
        AddAttr(eHumAttr.Clear4ColorAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      case 526://攻擊的角色每消除5以上一種顏色的附屬傷害倍率提升
        AddAttr(eHumAttr.Clear5ColorAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      // These are the combo-count variants. Like 524 to 526, each writes Modulus into one fixed
      // slot, and the combo thresholds in the names are not tested in this method.
      case 527://攻擊的角色每Combo3附屬傷害倍率提升
        AddAttr(eHumAttr.Combo3AtkRate, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      case 528://攻擊的角色每Combo4附屬傷害倍率提升
        AddAttr(eHumAttr.Combo4AtkRate, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      case 529://攻擊的角色每Combo7附屬傷害倍率提升
        AddAttr(eHumAttr.Combo7AtkRate, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      case 530://攻擊的角色每Combo10附屬傷害倍率提升
        AddAttr(eHumAttr.Combo10AtkRate, skillData.Modulus, ref iPassive, ref iAffect);
        break;

      // The camp-plus-element variants run two independent switches, camp first and then element,
      // and both apply the same Modulus. A Shu Fire holder with Modulus 1.1 ends with ShuMaxHpRate
      // 1.1 and FireMaxHpRate 1.1. An unmatched camp still writes Other before the element switch
      // runs.
      case 531://該陣營,屬性血量倍率提升
        switch (iHum.mCamp)
        {
          case ePuzzleCamp.Shu: AddAttr(eHumAttr.ShuMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleCamp.Wei: AddAttr(eHumAttr.WeiMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleCamp.Wu: AddAttr(eHumAttr.WuMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          default: AddAttr(eHumAttr.OtherMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
        }
        // This runs whatever the camp switch did. A bad element logs here, but the camp bonus
        // above has already been written and stays.
        switch (iHum.mElement)
        {
          case ePuzzleElement.Fire: AddAttr(eHumAttr.FireMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Water: AddAttr(eHumAttr.WaterMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Wood: AddAttr(eHumAttr.WoodMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Dark: AddAttr(eHumAttr.DarkMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Bright: AddAttr(eHumAttr.LightMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mElement + ")");
            break;
        }
        break;
      // Camp and element attack. The element half uses the three-argument AddAttr plus a hand-set
      // flag, the same pattern as 502.
      case 532://該陣營,屬性攻擊倍率提升
        switch (iHum.mCamp)
        {
          case ePuzzleCamp.Shu: AddAttr(eHumAttr.ShuAtkRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleCamp.Wei: AddAttr(eHumAttr.WeiAtkRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleCamp.Wu: AddAttr(eHumAttr.WuAtkRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          default: AddAttr(eHumAttr.OtherAtkRate, skillData.Modulus, ref iPassive, ref iAffect); break;
        }
        switch (iHum.mElement)
        {
          case ePuzzleElement.Fire: AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true; break;
          case ePuzzleElement.Water: AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true; break;
          case ePuzzleElement.Wood: AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true; break;
          case ePuzzleElement.Dark: AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true; break;
          case ePuzzleElement.Bright: AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true; break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mElement + ")");
            break;
        }
        break;
      // Camp and element heal. The element half has a silent default, matching 503, so an
      // unhandled element keeps only the camp bonus.
      case 533://該陣營,屬性回復倍率提升
        switch (iHum.mCamp)
        {
          case ePuzzleCamp.Shu: AddAttr(eHumAttr.ShuMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleCamp.Wei: AddAttr(eHumAttr.WeiMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleCamp.Wu: AddAttr(eHumAttr.WuMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          default: AddAttr(eHumAttr.OtherMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
        }
        switch (iHum.mElement)
        {
          case ePuzzleElement.Fire: AddAttr(eHumAttr.FireMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Water: AddAttr(eHumAttr.WaterMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Wood: AddAttr(eHumAttr.WoodMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Dark: AddAttr(eHumAttr.DarkMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Bright: AddAttr(eHumAttr.LightMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          default: break;
        }
        break;
      // Camp HP and attack, then element HP and attack: four slots in total for a holder whose
      // element is handled. Here the element attack slot goes through the flag-setting AddAttr.
      case 534://該陣營,屬性血量,攻擊倍率提升
        switch (iHum.mCamp)
        {
          case ePuzzleCamp.Shu:
            AddAttr(eHumAttr.ShuMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.ShuAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleCamp.Wei:
            AddAttr(eHumAttr.WeiMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WeiAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleCamp.Wu:
            AddAttr(eHumAttr.WuMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WuAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            AddAttr(eHumAttr.OtherMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.OtherAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
        }
        switch (iHum.mElement)
        {
          case ePuzzleElement.Fire:
            AddAttr(eHumAttr.FireMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Water:
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Wood:
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Dark:
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Bright:
            AddAttr(eHumAttr.LightMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mElement + ")");
            break;
        }
        break;
      // Camp HP and heal, then element HP and heal. Four slots for a handled element, two for an
      // unhandled one.
      case 535://該陣營,屬性血量,回復倍率提升
        switch (iHum.mCamp)
        {
          case ePuzzleCamp.Shu:
            AddAttr(eHumAttr.ShuMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.ShuMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleCamp.Wei:
            AddAttr(eHumAttr.WeiMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WeiMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleCamp.Wu:
            AddAttr(eHumAttr.WuMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WuMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            AddAttr(eHumAttr.OtherMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.OtherMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
        }
        switch (iHum.mElement)
        {
          case ePuzzleElement.Fire:
            AddAttr(eHumAttr.FireMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Water:
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WaterMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Wood:
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Dark:
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Bright:
            AddAttr(eHumAttr.LightMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mElement + ")");
            break;
        }
        break;
      // Camp attack and heal, then element attack and heal, all using the same Modulus.
      case 536://該陣營,屬性攻擊,回復倍率提升
        switch (iHum.mCamp)
        {
          case ePuzzleCamp.Shu:
            AddAttr(eHumAttr.ShuAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.ShuMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleCamp.Wei:
            AddAttr(eHumAttr.WeiAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WeiMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleCamp.Wu:
            AddAttr(eHumAttr.WuAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WuMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            AddAttr(eHumAttr.OtherAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.OtherMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
        }
        switch (iHum.mElement)
        {
          case ePuzzleElement.Fire:
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Water:
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WaterMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Wood:
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Dark:
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Bright:
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mElement + ")");
            break;
        }
        break;
      // All three stats for both camp and element. A holder with a handled element ends with six
      // slots raised and flagged.
      case 537://該陣營,屬性血量,攻擊,回復倍率提升
        switch (iHum.mCamp)
        {
          case ePuzzleCamp.Shu:
            AddAttr(eHumAttr.ShuMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.ShuAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.ShuMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleCamp.Wei:
            AddAttr(eHumAttr.WeiMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WeiAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WeiMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleCamp.Wu:
            AddAttr(eHumAttr.WuMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WuAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WuMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            AddAttr(eHumAttr.OtherMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.OtherAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.OtherMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
        }
        switch (iHum.mElement)
        {
          case ePuzzleElement.Fire:
            AddAttr(eHumAttr.FireMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Water:
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WaterMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Wood:
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Dark:
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Bright:
            AddAttr(eHumAttr.LightMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mElement + ")");
            break;
        }
        break;
      //PuzzleHumPassive
      case 601://該屬性受到傷害減少(武將通常職業技能)
        iAffect[iHum.mIndex] = true;
        // Damage reductions use AddReducePerAttr, which combines as 1 − (1 − old) × (1 − Modulus)
        // instead of multiplying. 0.2 on an empty slot gives 0.2, and a second 0.2 gives 1 − 0.8 ×
        // 0.8 = 0.36. Stacked reductions approach 1 but stay below it while Modulus is below 1.
        switch (iHum.mElement)
        {
          // The three-argument reduction does not set flags, so each branch sets the matching
          // iAffect entry itself right after the call.
          case ePuzzleElement.Fire: AddReducePerAttr(eHumAttr.FireReducePer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireReducePer] = true; break;
          case ePuzzleElement.Water: AddReducePerAttr(eHumAttr.WaterReducePer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterReducePer] = true; break;
          case ePuzzleElement.Wood: AddReducePerAttr(eHumAttr.WoodReducePer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodReducePer] = true; break;
          case ePuzzleElement.Dark: AddReducePerAttr(eHumAttr.DarkReducePer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkReducePer] = true; break;
          case ePuzzleElement.Bright: AddReducePerAttr(eHumAttr.LightReducePer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightReducePer] = true; break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mElement + ")");
            break;
        }
        break;
      // Each holder reduces damage for its own element, and every non-Fire holder also reduces
      // FireReducePer. A Fire holder gets a single call, so the same Modulus is not combined twice
      // into one slot: with 0.1, Fire ends at 0.1 rather than 0.19.
      case 602://該屬性受到傷害減少(武將星神職業技能)
        switch (iHum.mElement)
        {
          case ePuzzleElement.Fire: AddReducePerAttr(eHumAttr.FireReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Water: AddReducePerAttr(eHumAttr.WaterReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.FireReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Wood: AddReducePerAttr(eHumAttr.WoodReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.FireReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Dark: AddReducePerAttr(eHumAttr.DarkReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.FireReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Bright: AddReducePerAttr(eHumAttr.LightReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.FireReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mElement + ")");
            break;
        }
        break;
      // Same pattern as 602, with Water as the fixed extra slot. A Water holder gets only
      // WaterReducePer; every other element gets its own slot plus WaterReducePer.
      case 603://該屬性受到傷害減少(武將朋友職業技能)
        switch (iHum.mElement)
        {
          case ePuzzleElement.Fire: AddReducePerAttr(eHumAttr.FireReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.WaterReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Water: AddReducePerAttr(eHumAttr.WaterReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Wood: AddReducePerAttr(eHumAttr.WoodReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.WaterReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Dark: AddReducePerAttr(eHumAttr.DarkReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.WaterReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Bright: AddReducePerAttr(eHumAttr.LightReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.WaterReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mElement + ")");
            break;
        }
        break;
      // Same pattern, with Wood as the fixed extra slot. A Wood holder gets only WoodReducePer.
      case 604://該屬性受到傷害減少(武將傳承職業技能)
        switch (iHum.mElement)
        {
          case ePuzzleElement.Fire: AddReducePerAttr(eHumAttr.FireReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.WoodReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Water: AddReducePerAttr(eHumAttr.WaterReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.WoodReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Wood: AddReducePerAttr(eHumAttr.WoodReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Dark: AddReducePerAttr(eHumAttr.DarkReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.WoodReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Bright: AddReducePerAttr(eHumAttr.LightReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.WoodReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mElement + ")");
            break;
        }
        break;
      // Same pattern, with Light as the fixed extra slot. A Bright holder gets only
      // LightReducePer, and each other element gets two reductions.
      case 605://該屬性受到傷害減少(武將風火職業技能)
        switch (iHum.mElement)
        {
          case ePuzzleElement.Fire: AddReducePerAttr(eHumAttr.FireReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.LightReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Water: AddReducePerAttr(eHumAttr.WaterReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.LightReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Wood: AddReducePerAttr(eHumAttr.WoodReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.LightReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Dark: AddReducePerAttr(eHumAttr.DarkReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.LightReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Bright: AddReducePerAttr(eHumAttr.LightReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mElement + ")");
            break;
        }
        break;
      // Same pattern, with Dark as the fixed extra slot. A Dark holder gets only DarkReducePer.
      case 606://該屬性受到傷害減少(武將光影職業技能)
        switch (iHum.mElement)
        {
          case ePuzzleElement.Fire: AddReducePerAttr(eHumAttr.FireReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.DarkReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Water: AddReducePerAttr(eHumAttr.WaterReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.DarkReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Wood: AddReducePerAttr(eHumAttr.WoodReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.DarkReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Dark: AddReducePerAttr(eHumAttr.DarkReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleElement.Bright: AddReducePerAttr(eHumAttr.LightReducePer, skillData.Modulus, ref iPassive, ref iAffect); AddReducePerAttr(eHumAttr.DarkReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mElement + ")");
            break;
        }
        break;
      // Kind-based damage reduction, combined with the 1 − (1 − a)(1 − b) rule and flagged. A
      // None-kind holder gets nothing.
      case 607://該Kind(屬性)受到傷害減少
        switch (iHum.mKind)
        {
          case ePuzzleNpcKind.None:
            break;
          case ePuzzleNpcKind.Average://平均
            AddReducePerAttr(eHumAttr.KindAvgDmgReducePer, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Support://輔助
            AddReducePerAttr(eHumAttr.KindSupDmgReducePer, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Attack://攻擊
            AddReducePerAttr(eHumAttr.KindAtkDmgReducePer, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Defence://防守
            AddReducePerAttr(eHumAttr.KindDefDmgReducePer, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Spirit://心靈
            AddReducePerAttr(eHumAttr.KindSptDmgReducePer, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Evolution://進化
            AddReducePerAttr(eHumAttr.KindEvoDmgReducePer, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Strong://堅強
            AddReducePerAttr(eHumAttr.KindStgDmgReducePer, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mKind + ")");
            break;
        }
        break;
      // Camp-based damage reduction. Unmatched camps use OtherDmgReducePer, so every holder gains
      // one reduction.
      case 608://該陣營受到傷害減少
        switch (iHum.mCamp)
        {
          case ePuzzleCamp.Shu: AddReducePerAttr(eHumAttr.ShuDmgReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleCamp.Wei: AddReducePerAttr(eHumAttr.WeiDmgReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleCamp.Wu: AddReducePerAttr(eHumAttr.WuDmgReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
          default: AddReducePerAttr(eHumAttr.OtherDmgReducePer, skillData.Modulus, ref iPassive, ref iAffect); break;
        }
        break;
      // No HP check happens here. The reduction goes into DmgReducePer for every holder, and its
      // flag is set by hand after the three-argument call.
      case 609://角色的血量被打到25 % 以下時減少受到的傷害(武將騎士職業技能)
        AddReducePerAttr(eHumAttr.DmgReducePer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DmgReducePer] = true;
        break;
      // Stores the reduction in FullBloodDmgReducePer. As with 609, no HP condition is tested in
      // this method, and the flag is set by hand.
      case 610://角色的血量被打到50 % 以下時減少受到的傷害(武將狂戰士四級技能)
        AddReducePerAttr(eHumAttr.FullBloodDmgReducePer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FullBloodDmgReducePer] = true; break;
      // Uses the multiplying AddAttr, not the reduction rule, so Modulus here acts as a factor
      // stored in FullHpAddDmgRate; two such skills at 1.5 give 2.25.
      case 611://該角色血量為全血值時受到攻擊的傷害會提升(武將狂戰士職業技能)
        AddAttr(eHumAttr.FullHpAddDmgRate, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      // Adds a flat amount instead of a factor: the holder's own mHeal times Modulus is summed
      // into the Heal slot. For example, mHeal 300 with Modulus 0.05 adds 15. The Max(1, …) floor
      // of AddAttr does not apply, so several such skills simply add up.
      case 651://(3)將項目開啟時（第一關開始時)，幫助角色加回復力（回復力b*性格加乘５）
        iPassive[(int)eHumAttr.Heal] += iHum.mHeal * skillData.Modulus;
        iAffect[(int)eHumAttr.Heal] = true;
        break;
      case 652://(4)將項目開啟時（第一關開始時)，幫助角色加攻擊力（攻擊力a*性格加乘５）

        // The attack gain is also flat and additive, scaled by the holder's own mAtk: mAtk 200
        // with Modulus 0.05 gives 10.
        float temp_atk_value = iHum.mAtk * skillData.Modulus;
        // mIndex 0 sends the gain to MainCharAtk, and any other index sends it to OtherCharAtk.
        // The same skill therefore feeds a different slot depending on the holder's position, and
        // gains from several holders add up within each slot.
        if (iHum.mIndex == 0)    //主角增加攻擊力
        {
          iPassive[(int)eHumAttr.MainCharAtk] += temp_atk_value;
          iAffect[(int)eHumAttr.MainCharAtk] = true;
        }
        else      //隊友增加攻擊力
        {
          iPassive[(int)eHumAttr.OtherCharAtk] += temp_atk_value;
          iAffect[(int)eHumAttr.OtherCharAtk] = true;
        }
        break;
      // Effects 653 to 662 only store Modulus in a trigger slot through AddAttr. The chances, HP
      // thresholds and once-per-stage limits in their names are not evaluated here.
      case 653://(5)當角色被對手攻擊時，自身有10 % 機率進行反擊(略過無反擊時的傷害）
        AddAttr(eHumAttr.FightBack10Rate, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      // Stored in FightBack5Rate, separate from the 10% variant, so both can be present in one
      // iPassive.
      case 654://(6)當角色被對手攻擊時，自身有５% 機率進行反擊(略過無反擊時的傷害）
        AddAttr(eHumAttr.FightBack5Rate, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      // Stores the factor in AlmostDead. The 50% HP condition and the once-per-stage limit are not
      // checked here.
      case 655://(7)7-7當角色被對手打到自身的HP在50 % 以下時，對手一次異常狀態skill會無效（本技能一關限１次）
        AddAttr(eHumAttr.AlmostDead, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      // Stores the factor in AddMoveEleTime through the multiplying AddAttr, so two such skills
      // multiply rather than add.
      case 656://(8)被角色攻擊的對手的屬性敵時間 = 無法移動屬性板＋１秒
        AddAttr(eHumAttr.AddMoveEleTime, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      // Stores the factor in BeHitRndRecover. No HP threshold is tested in this method.
      case 657://(9)當角色被對手打到自身的HP在25 % 以下時，攻擊力會隨之提升x〔%〕（一關只有一次機會）
        AddAttr(eHumAttr.BeHitRndRecover, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      // Stores the factor in BeHitRndAtkBack. The chance roll is not part of this method.
      case 658://(10)當角色被對手打到自身的HP在25 % 以下時，20 % 機率發動反擊（一關只有一次機會）
        AddAttr(eHumAttr.BeHitRndAtkBack, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      // The clear-count reductions 659 to 661 go through the multiplying AddAttr, not
      // AddReducePerAttr, so a factor such as 0.9 is stored as a multiplier rather than combined
      // as a share removed.
      case 659://(11)當角色消去3 個以上的屬性版時，傷害減低x %
        AddAttr(eHumAttr.Clear3ColorSubAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      case 660://(12)當角色消去4 個以上的屬性版時，傷害減低x %
        AddAttr(eHumAttr.Clear4ColorSubAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      case 661://(13)當角色消去5 個以上的屬性版時，傷害減低x %
        AddAttr(eHumAttr.Clear5ColorSubAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      // Stores the factor in BeAtkChanceAddRc. The dodge check and the round increase it names are
      // not part of this method.
      case 662://(14)6-14當角色成功閃避對手的攻撃時，角色的RC回合數會增加1回合。
        AddAttr(eHumAttr.BeAtkChanceAddRc, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      // Although the note names women only, the code raises a heal slot for all three sexes, each
      // in its own slot. An unhandled sex value writes nothing and logs the holder's name and sex.
      case 664://(16)角色為女性時，回復力提升
        switch (iHum.mSex)
        {
          case ePuzzleSex.Woman: AddAttr(eHumAttr.SexWomanHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleSex.Man: AddAttr(eHumAttr.SexManHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleSex.Animal: AddAttr(eHumAttr.SexAniHealRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          default:
            Debug.LogError(iHum.name + " have wrong Sex(" + iHum.mSex + ")");
            break;
        }
        break;
      // HP version of 664. Each sex has its own HpRate slot, and an unhandled sex logs.
      case 665://角色為女性時，HP提升
        switch (iHum.mSex)
        {
          case ePuzzleSex.Woman: AddAttr(eHumAttr.SexWomanHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleSex.Man: AddAttr(eHumAttr.SexManHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleSex.Animal: AddAttr(eHumAttr.SexAniHpRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          default:
            Debug.LogError(iHum.name + " have wrong Sex(" + iHum.mSex + ")");
            break;
        }
        break;
      // Attack version of 664. Each sex has its own AtkRate slot.
      case 666://角色為女性時，ATK提升
        switch (iHum.mSex)
        {
          case ePuzzleSex.Woman: AddAttr(eHumAttr.SexWomanAtkRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleSex.Man: AddAttr(eHumAttr.SexManAtkRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          case ePuzzleSex.Animal: AddAttr(eHumAttr.SexAniAtkRate, skillData.Modulus, ref iPassive, ref iAffect); break;
          default:
            Debug.LogError(iHum.name + " have wrong Sex(" + iHum.mSex + ")");
            break;
        }
        break;
      // Heal and HP together for the holder's sex, both with Modulus.
      case 667://角色為女性時，回復力，HP提升
        switch (iHum.mSex)
        {
          case ePuzzleSex.Woman:
            AddAttr(eHumAttr.SexWomanHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexWomanHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleSex.Man:
            AddAttr(eHumAttr.SexManHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexManHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleSex.Animal:
            AddAttr(eHumAttr.SexAniHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexAniHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Sex(" + iHum.mSex + ")");
            break;
        }
        break;
      // Attack and HP together for the holder's sex.
      case 668://角色為女性時，攻擊力，HP提升
        switch (iHum.mSex)
        {
          case ePuzzleSex.Woman:
            AddAttr(eHumAttr.SexWomanAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexWomanHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleSex.Man:
            AddAttr(eHumAttr.SexManAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexManHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleSex.Animal:
            AddAttr(eHumAttr.SexAniAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexAniHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Sex(" + iHum.mSex + ")");
            break;
        }
        break;
      // Attack and heal together for the holder's sex.
      case 669://角色為女性時，攻擊力，回復力提升
        switch (iHum.mSex)
        {
          case ePuzzleSex.Woman:
            AddAttr(eHumAttr.SexWomanAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexWomanHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleSex.Man:
            AddAttr(eHumAttr.SexManAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexManHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleSex.Animal:
            AddAttr(eHumAttr.SexAniAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexAniHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Sex(" + iHum.mSex + ")");
            break;
        }
        break;
      // Attack, HP and heal for the holder's sex: three slots raised and flagged for a handled
      // sex.
      case 670://角色為女性時，攻擊力，回復力，HP提升
        switch (iHum.mSex)
        {
          case ePuzzleSex.Woman:
            AddAttr(eHumAttr.SexWomanAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexWomanHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexWomanHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleSex.Man:
            AddAttr(eHumAttr.SexManAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexManHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexManHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleSex.Animal:
            AddAttr(eHumAttr.SexAniAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexAniHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexAniHealRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Sex(" + iHum.mSex + ")");
            break;
        }
        break;
      // No kind or trait check happens here. Every holder raises the three Kind4 slots, and any
      // condition is left to the code that reads them.
      case 671://角色為未知生命時，攻擊力，回復力，HP提升
        AddAttr(eHumAttr.Kind4AddAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.Kind4AddHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.Kind4AddHealRate, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      // Raises only the HP and heal Kind4 slots, with no condition checked.
      case 672://角色為未知生命時，回復力，HP提升
        AddAttr(eHumAttr.Kind4AddHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.Kind4AddHealRate, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      // Raises only the HP Kind4 slot, with no condition checked.
      case 673://角色為未知生命時，HP提升
        AddAttr(eHumAttr.Kind4AddHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        break;
      // Effects 675 to 704 raise two fixed elements' attack, independent of the holder's own
      // traits. Their flags are set through literal indices instead of the enum, so renumbering
      // eHumAttr would move the values while these flags stay at the old positions.
      case 675://(17)當戰鬥項目開啟時（一關開始時），提升2 屬性的攻擊力（※這屬性是強制無法改變的屬性）
        AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive);
        iAffect[102] = true;
        AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive);
        iAffect[104] = true;
        break;
      // Effects 676 to 684 cover the remaining element pairs. Both attack slots get Modulus
      // through the three-argument AddAttr, and two literal flags are set by hand.
      case 676://17-2: 木 > 闇
        AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[102] = true;
        AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[103] = true; break;
      case 677://17-3: 木 > 水
        AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[102] = true;
        AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[101] = true; break;
      case 678://17-4: 木 > 火
        AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[102] = true;
        AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[100] = true; break;
      case 679://17-5: 水 > 光
        AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[101] = true;
        AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[104] = true; break;
      case 680://17-6:水 > 闇
        AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[101] = true;
        AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[103] = true; break;
      case 681://17-7: 水 > 火
        AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[101] = true;
        AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[100] = true; break;
      case 682://17-8: 火 > 光
        AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[100] = true;
        AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[104] = true; break;
      case 683://17-9: 火 > 闇
        AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[100] = true;
        AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[103] = true; break;
      case 684://17-10: 光 > 闇
        AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[104] = true;
        AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[103] = true; break;
      // Attack uses Modulus but HP uses SecSkillNum, a byte promoted to float. SecSkillNum 2 turns
      // an empty HP slot into 2.0. A SecSkillNum of 0 sets the HP slot to Max(1, old) × 0 = 0,
      // wiping any earlier HP bonus there.
      case 685://17-11: 木 > 光、木、光 HP
        AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[102] = true;
        AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[104] = true;
        AddAttr(eHumAttr.WoodMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.LightMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      // Effects 686 to 694 follow 685: Modulus for the two attack slots and SecSkillNum for the
      // two HP slots of the same pair.
      case 686://17-12: 木 > 闇、木、闇 HP
        AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[102] = true;
        AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[103] = true;
        AddAttr(eHumAttr.WoodMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.DarkMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      case 687://17-13: 木 > 水、木、水 HP
        AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[102] = true;
        AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[101] = true;
        AddAttr(eHumAttr.WoodMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.WaterMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      case 688://17-14: 木 > 火、木、火 HP
        AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[102] = true;
        AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[100] = true;
        AddAttr(eHumAttr.WoodMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.FireMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      case 689://17-15: 水 > 光、水、光 HP
        AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[101] = true;
        AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[104] = true;
        AddAttr(eHumAttr.WaterMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.LightMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      case 690://17-16:水 > 闇、水、闇 HP
        AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[101] = true;
        AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[103] = true;
        AddAttr(eHumAttr.WaterMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.DarkMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      case 691://17-17: 水 > 火、水、火 HP
        AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[101] = true;
        AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[100] = true;
        AddAttr(eHumAttr.WaterMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.FireMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      case 692://17-18: 火 > 光、火、光 HP
        AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[100] = true;
        AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[104] = true;
        AddAttr(eHumAttr.FireMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.LightMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      case 693://17-19: 火 > 闇、火、闇 HP
        AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[100] = true;
        AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[103] = true;
        AddAttr(eHumAttr.FireMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.DarkMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      case 694://17-20: 光 > 闇、光、闇 HP
        AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[104] = true;
        AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[103] = true;
        AddAttr(eHumAttr.LightMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.DarkMaxHpRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      // Effects 695 to 704 add heal. Attack and HP both use Modulus, and only the heal slots use
      // SecSkillNum.
      case 695://17-21: 木 > 光、木、光 HP、回復力
        AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[102] = true;
        AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[104] = true;
        AddAttr(eHumAttr.WoodMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.LightMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.WoodMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.LightMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      case 696://17-22: 木 > 闇、木、闇 HP、回復力
        AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[102] = true;
        AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[103] = true;
        AddAttr(eHumAttr.WoodMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.DarkMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.WoodMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.DarkMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      case 697://17-23: 木 > 水、木、水 HP、回復力
        AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[102] = true;
        AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[101] = true;
        AddAttr(eHumAttr.WoodMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.WaterMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.WoodMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.WaterMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      case 698://17-24: 木 > 火、木、火 HP、回復力
        AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[102] = true;
        AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[100] = true;
        AddAttr(eHumAttr.WoodMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.FireMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.WoodMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.FireMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      case 699://17-25: 水 > 光、水、光 HP、回復力
        AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[101] = true;
        AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[104] = true;
        AddAttr(eHumAttr.WaterMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.LightMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.WaterMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.LightMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      case 700://17-26: 水 > 闇、水、闇 HP、回復力
        AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[101] = true;
        AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[103] = true;
        AddAttr(eHumAttr.WaterMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.DarkMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.WaterMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.DarkMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      case 701://17-27: 水 > 火、水、火 HP、回復力
        AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[101] = true;
        AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[100] = true;
        AddAttr(eHumAttr.WaterMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.FireMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.WaterMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.FireMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      // The attack calls here list Light or Dark first. The order makes no difference because each
      // call touches a different slot.
      case 702://17-28: 火 > 光、火、光 HP、回復力
        AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[104] = true;
        AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[100] = true;
        AddAttr(eHumAttr.LightMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.FireMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.LightMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.FireMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      case 703://17-29: 火 > 闇、火、闇 HP、回復力
        AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[103] = true;
        AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[100] = true;
        AddAttr(eHumAttr.DarkMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.FireMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.DarkMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.FireMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      case 704://17-30: 光 > 闇、光、闇 HP、回復力
        AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[103] = true;
        AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[104] = true;
        AddAttr(eHumAttr.DarkMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.LightMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.DarkMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        AddAttr(eHumAttr.LightMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
        break;
      // Raises the holder's kind attack slot and then, outside the kind switch, WoodAtkPer. The
      // wood bonus applies even when the kind is None or unhandled.
      case 705:
        switch (iHum.mKind)
        {
          case ePuzzleNpcKind.None:
            break;
          case ePuzzleNpcKind.Average://平均
            AddAttr(eHumAttr.KindAvgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Support://輔助
            AddAttr(eHumAttr.KindSupAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Attack://攻擊
            AddAttr(eHumAttr.KindAtkAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Defence://防守
            AddAttr(eHumAttr.KindDefAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Spirit://心靈
            AddAttr(eHumAttr.KindSptAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Evolution://進化
            AddAttr(eHumAttr.KindEvoAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Strong://堅強
            AddAttr(eHumAttr.KindStgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mKind + ")");
            break;
        }
        // This runs after the kind switch for every holder, so a None-kind holder still gets the
        // element bonus.
        AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
        break;
      // Same as 705, with WaterAtkPer as the fixed element bonus after the switch.
      case 706:
        switch (iHum.mKind)
        {
          case ePuzzleNpcKind.None:
            break;
          case ePuzzleNpcKind.Average://平均
            AddAttr(eHumAttr.KindAvgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Support://輔助
            AddAttr(eHumAttr.KindSupAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Attack://攻擊
            AddAttr(eHumAttr.KindAtkAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Defence://防守
            AddAttr(eHumAttr.KindDefAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Spirit://心靈
            AddAttr(eHumAttr.KindSptAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Evolution://進化
            AddAttr(eHumAttr.KindEvoAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Strong://堅強
            AddAttr(eHumAttr.KindStgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mKind + ")");
            break;
        }
        AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
        break;
      // Same as 705, with FireAtkPer as the fixed element bonus.
      case 707:
        switch (iHum.mKind)
        {
          case ePuzzleNpcKind.None:
            break;
          case ePuzzleNpcKind.Average://平均
            AddAttr(eHumAttr.KindAvgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Support://輔助
            AddAttr(eHumAttr.KindSupAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Attack://攻擊
            AddAttr(eHumAttr.KindAtkAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Defence://防守
            AddAttr(eHumAttr.KindDefAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Spirit://心靈
            AddAttr(eHumAttr.KindSptAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Evolution://進化
            AddAttr(eHumAttr.KindEvoAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Strong://堅強
            AddAttr(eHumAttr.KindStgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mKind + ")");
            break;
        }
        AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
        break;
      // Same as 705, with DarkAtkPer as the fixed element bonus.
      case 708:
        switch (iHum.mKind)
        {
          case ePuzzleNpcKind.None:
            break;
          case ePuzzleNpcKind.Average://平均
            AddAttr(eHumAttr.KindAvgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Support://輔助
            AddAttr(eHumAttr.KindSupAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Attack://攻擊
            AddAttr(eHumAttr.KindAtkAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Defence://防守
            AddAttr(eHumAttr.KindDefAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Spirit://心靈
            AddAttr(eHumAttr.KindSptAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Evolution://進化
            AddAttr(eHumAttr.KindEvoAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Strong://堅強
            AddAttr(eHumAttr.KindStgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mKind + ")");
            break;
        }
        AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
        break;
      // Same as 705, with LightAtkPer as the fixed element bonus.
      case 709:
        switch (iHum.mKind)
        {
          case ePuzzleNpcKind.None:
            break;
          case ePuzzleNpcKind.Average://平均
            AddAttr(eHumAttr.KindAvgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Support://輔助
            AddAttr(eHumAttr.KindSupAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Attack://攻擊
            AddAttr(eHumAttr.KindAtkAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Defence://防守
            AddAttr(eHumAttr.KindDefAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Spirit://心靈
            AddAttr(eHumAttr.KindSptAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Evolution://進化
            AddAttr(eHumAttr.KindEvoAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Strong://堅強
            AddAttr(eHumAttr.KindStgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mKind + ")");
            break;
        }
        AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
        break;
      // Attack slots take Modulus while HP slots take RC, a byte promoted to float. With RC 2, an
      // empty KindAvgMaxHpRate becomes 2.0, and so does WoodMaxHpRate below. RC 0 would zero those
      // HP slots.
      case 710:
        switch (iHum.mKind)
        {
          case ePuzzleNpcKind.None:
            break;
          case ePuzzleNpcKind.Average://平均
            AddAttr(eHumAttr.KindAvgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindAvgMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Support://輔助
            AddAttr(eHumAttr.KindSupAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindSupMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Attack://攻擊
            AddAttr(eHumAttr.KindAtkAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindAtkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Defence://防守
            AddAttr(eHumAttr.KindDefAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindDefMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Spirit://心靈
            AddAttr(eHumAttr.KindSptAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindSptMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Evolution://進化
            AddAttr(eHumAttr.KindEvoAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindEvoMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Strong://堅強
            AddAttr(eHumAttr.KindStgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindStgMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mKind + ")");
            break;
        }
        // Wood attack and HP are added after the switch, so they apply to every holder, including
        // kind None.
        AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
        //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
        AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect); break;
      // Every named kind runs the same body: four element attack slots with Modulus and the same
      // four HP slots with RC. The Water pair after the switch makes five elements. A None-kind
      // holder skips the body and gets only Water; an unhandled kind logs and also gets only
      // Water.
      case 711:
        switch (iHum.mKind)
        {
          case ePuzzleNpcKind.None:
            break;
          case ePuzzleNpcKind.Average://平均
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Support://輔助
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Attack://攻擊
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Defence://防守
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Spirit://心靈
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Evolution://進化
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Strong://堅強
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mKind + ")");
            break;
        }
        // Water attack and HP come after the switch and apply to all holders.
        AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
        AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect); break;
      // Same shape as 711, with Fire as the trailing element and the other four inside each kind
      // branch.
      case 712:
        switch (iHum.mKind)
        {
          case ePuzzleNpcKind.None:
            break;
          case ePuzzleNpcKind.Average://平均
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Support://輔助
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Attack://攻擊
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Defence://防守
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Spirit://心靈
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Evolution://進化
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Strong://堅強
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mKind + ")");
            break;
        }
        // The Fire pair after the switch applies to all holders, None-kind included.
        AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
        AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect); break;
      // Same shape as 711, with Dark as the trailing element and Water, Wood, Fire and Light
      // inside each kind branch.
      case 713:
        switch (iHum.mKind)
        {
          case ePuzzleNpcKind.None:
            break;
          case ePuzzleNpcKind.Average://平均
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Support://輔助
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Attack://攻擊
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Defence://防守
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Spirit://心靈
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Evolution://進化
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Strong://堅強
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mKind + ")");
            break;
        }
        // Dark attack and its flag, then Dark HP, after the switch for all holders.
        AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive);
        iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
        AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect); break;
      // Same shape as 711, with Light as the trailing element and Water, Wood, Fire and Dark
      // inside each kind branch.
      case 714:
        switch (iHum.mKind)//隊員屬性類型
        {
          case ePuzzleNpcKind.None:
            break;
          case ePuzzleNpcKind.Average://平均
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Support://輔助
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Attack://攻擊
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Defence://防守
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Spirit://心靈
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Evolution://進化
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Strong://堅強
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WaterAtkPer] = true;//隊員屬性(水)為可聯繫屬性
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.WoodAtkPer] = true;//隊員屬性(木)為可聯繫屬性
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.FireAtkPer] = true;//隊員屬性(火)為可聯繫屬性
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.DarkAtkPer] = true;//隊員屬性(闇)為可聯繫屬性
            //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.RC, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mKind + ")");
            break;
        }
        // Light attack and HP after the switch. Holders of kind None end up with only this pair.
        AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive); iAffect[(int)eHumAttr.LightAtkPer] = true;//隊員屬性(光)為可聯繫屬性
        //爲了計算正確擺放順序，此屬性要進行攻擊力和血量的提升
        AddAttr(eHumAttr.LightMaxHpRate, skillData.RC, ref iPassive, ref iAffect); break;
      // No comparison with the leader happens here. The holder's element picks the slots; HP and
      // attack use Modulus and heal uses SecSkillNum.
      case 725://(25)若屬性與隊長相同，有隊長的2％攻撃力,1％HP,2％回復力

        switch (iHum.mElement)
        {
          case ePuzzleElement.Fire:
            AddAttr(eHumAttr.FireMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.FireMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Water:
            AddAttr(eHumAttr.WaterMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WaterAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WaterMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Wood:
            AddAttr(eHumAttr.WoodMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WoodMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Dark:
            AddAttr(eHumAttr.DarkMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.DarkMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
            break;
          case ePuzzleElement.Bright:
            AddAttr(eHumAttr.LightMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightAtkPer, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.LightMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mElement + ")");
            break;
        }
        break;
      // Kind version of 725. None gets nothing, and heal uses SecSkillNum while HP and attack use
      // Modulus.
      case 726://(26)若Kind（屬性）與隊長相同，有隊長的2％攻撃力,1％HP,2％回復力
        switch (iHum.mKind)
        {
          case ePuzzleNpcKind.None:
            break;
          case ePuzzleNpcKind.Average://平均
            AddAttr(eHumAttr.KindAvgMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindAvgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindAvgMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Support://輔助
            AddAttr(eHumAttr.KindSupMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindSupAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindSupMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Attack://攻擊
            AddAttr(eHumAttr.KindAtkMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindAtkAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindAtkMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Defence://防守
            AddAttr(eHumAttr.KindDefMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindDefAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindDefMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Spirit://心靈
            AddAttr(eHumAttr.KindSptMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindSptAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindSptMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Evolution://進化
            AddAttr(eHumAttr.KindEvoMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindEvoAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindEvoMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
            break;
          case ePuzzleNpcKind.Strong://堅強
            AddAttr(eHumAttr.KindStgMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindStgAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.KindStgMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
            break;
          default:
            Debug.LogError(iHum.name + " have wrong Element(" + iHum.mKind + ")");
            break;
        }
        break;
      // Camp version of 725. Unmatched camps fill the Other slots, so no holder is skipped.
      case 727://(27)屬於相同陣營時，乘上隊長的2％攻撃力,1％HP,2％回復力
        switch (iHum.mCamp)
        {
          case ePuzzleCamp.Shu:
            AddAttr(eHumAttr.ShuMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.ShuAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.ShuMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
            break;
          case ePuzzleCamp.Wei:
            AddAttr(eHumAttr.WeiMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WeiAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WeiMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
            break;
          case ePuzzleCamp.Wu:
            AddAttr(eHumAttr.WuMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WuAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.WuMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
            break;
          default:
            AddAttr(eHumAttr.OtherMaxHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.OtherAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.OtherMaxHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect);
            break;
        }
        break;
      // Sex version of 725. Man and Woman have their own slots, and every other sex value falls
      // into the Animal slots without logging, unlike 664 to 670.
      case 728:
        switch (iHum.mSex)
        {
          case ePuzzleSex.Man: AddAttr(eHumAttr.SexManHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexManAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexManHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect); break;
          case ePuzzleSex.Woman: AddAttr(eHumAttr.SexWomanHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexWomanAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexWomanHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect); break;
          default: AddAttr(eHumAttr.SexAniHpRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexAniAtkRate, skillData.Modulus, ref iPassive, ref iAffect);
            AddAttr(eHumAttr.SexAniHealRate, skillData.SecSkillNum, ref iPassive, ref iAffect); break;
        }
        break;
    }
  }

  /// <summary>
  /// 提高屬性
  /// </summary>
  /// <param name="iHumAttr">Attribute enum</param>
  /// <param name="iModulus">倍率</param>
  /// <param name="iAttr">原始屬性</param>
  private static void AddAttr(eHumAttr iHumAttr, float iModulus, ref float[] iAttr)
  {
    // Multiplies the slot by the factor, first lifting any current value below 1 up to 1. An empty
    // slot (0) becomes exactly iModulus, and 1.2 followed by 1.5 gives 1.8. A slot below 1, say
    // 0.5 from a factor of 0.5, is lifted first, so a second 0.5 gives 0.5 again rather than 0.25.
    // No flag is set.
    iAttr[(int)iHumAttr] = Mathf.Max(1, iAttr[(int)iHumAttr]) * iModulus;
  }
  /// <summary>
  /// 提高屬性 (呼叫Base AddAttr + 開啟Buff Affect旗標)
  /// </summary>
  /// <param name="iHumAttr">Attribute enum</param>
  /// <param name="iModulus">倍率</param>
  /// <param name="iPassive">被動技能狀態</param>
  private static void AddAttr(eHumAttr iHumAttr, float iModulus, ref float[] iPassive, ref bool[] iAffect)
  {
    // Same rule as the three-argument form. It also sets the iAffect flag so later readers can
    // tell which slots any passive touched.
    iPassive[(int)iHumAttr] = Mathf.Max(1, iPassive[(int)iHumAttr]) * iModulus;
    // The enum is narrowed to byte before indexing, so the flag index is the attribute value
    // modulo 256.
    iAffect[(int)((byte)iHumAttr)] = true;
  }
  /// <summary>
  /// 降低屬性
  /// </summary>
  /// <param name="iHumAttr">Attribute enum</param>
  /// <param name="iModulus">倍率</param>
  /// <param name="iAttr">原始屬性</param>
  private static void AddReducePerAttr(eHumAttr iHumAttr, float iModulus, ref float[] iAttr)
  {
    // Combines reductions as independent shares: new = 1 − (1 − old)(1 − iModulus). From 0 with
    // 0.3 this gives 1 − 1 × 0.7 = 0.3; applying 0.3 again gives 1 − 0.7 × 0.7 = 0.51. No flag is
    // set.
    float tModulus = 1f - iAttr[(int)iHumAttr];
    float iModTemp = (float)(1f - iModulus);
    tModulus *= iModTemp;

    // Writing back one minus the remaining fraction keeps the slot as the share removed, not the
    // share left.
    iAttr[(int)iHumAttr] = 1f - tModulus;
  }
  /// <summary>
  /// 降低屬性 (呼叫Base AddAttr + 開啟Buff Affect旗標)
  /// </summary>
  /// <param name="iHumAttr">Attribute enum</param>
  /// <param name="iModulus">倍率</param>
  /// <param name="iPassive">被動技能狀態</param>
  private static void AddReducePerAttr(eHumAttr iHumAttr, float iModulus, ref float[] iPassive, ref bool[] iAffect)
  {
    // Same combination as the three-argument form, followed by setting the flag at the
    // byte-narrowed index.
    float tModulus = 1f - iPassive[(int)iHumAttr];
    float iModTemp = (float)(1f - iModulus);
    tModulus *= iModTemp;
    iPassive[(int)iHumAttr] = 1f - tModulus;
    iAffect[(int)((byte)iHumAttr)] = true;
  }

  /// <summary>
  /// 每人RO回合結束後，發動技能減少大回合
  /// </summary>
  /// <param name="iHum">發動技能人員</param>
  /// <returns>會否重算Buff屬性</returns>
  public static bool ReduceBuffRound(PuzzleHum iHum)
  {
    // Counts every buff on iHum down by one round. It returns true when at least one buff expired,
    // and in that case mBuff has already been rebuilt.
    int i;
    bool rCountBuff = false;

    // A missing buff array is logged and reported as no change instead of throwing.
    if (iHum.mSkillBuff == null)
    {
      Debug.LogError(iHum.name + " mSkillBuff is null!");
      return false;
    }

    // Every slot is scanned, so several buffs can expire in the same call.
    for (i = 0; i < iHum.mSkillBuff.Length; i++)
    {
      if (iHum.mSkillBuff[i] != null)
      {
        // A buff stored with RC 3 survives two calls and expires on the third. One stored with RC
        // 1 expires on the first call.
        iHum.mSkillBuff[i].mRound--;

        if (iHum.mSkillBuff[i].mRound <= 0)
        {
          rCountBuff = true;
          // RoundEndClearBuff reads the buff from its slot, so it must run before the slot is
          // cleared. Clearing first would skip the element restore and the heal restore.
          RoundEndClearBuff(iHum, i);
          iHum.mSkillBuff[i] = null;
        }
      }
    }

    // Rebuilding once after the loop gives the same mBuff as rebuilding per expired buff, because
    // UpdateBuff always starts from a fresh array.
    if (rCountBuff)
      UpdateBuff(iHum);

    // False also covers the case where buffs remain but none ran out. mBuff is then left exactly
    // as it was.
    return rCountBuff;
  }

  /// <summary>
  /// 回合結束離開Buff時生效一次的區塊
  /// </summary>
  /// <param name="iHum">角色</param>
  public static void RoundEndClearBuff(PuzzleHum iHum, int BuffIdx)
  {
    // Runs once for a buff that is ending. A null slot does nothing, and effects other than 61,
    // 304 and 306 have no end step.
    string tempStr = string.Empty;
    if (iHum.mSkillBuff[BuffIdx] != null)
    {
      switch (iHum.mSkillBuff[BuffIdx].mEffect)
      {
        case 61:
          // For 61, the stored mModulus, copied from the skill's Modulus in AddBuff, is truncated
          // to int and becomes the holder's element again.
          iHum.mElement = (ePuzzleElement)(int)iHum.mSkillBuff[BuffIdx].mModulus;
          tempStr = string.Empty;
          // The element's byte value, 0 to 5, picks the health-bar sprite name. Any other value
          // leaves the name empty.
          switch ((byte)iHum.mElement)
          {
            case 0: tempStr = "MonsterBlood_Boss_Empty"; break;//eEleEmpty
            case 1: tempStr = "MonsterBlood_Boss_Filled_4"; break;//eEleFire
            case 2: tempStr = "MonsterBlood_Boss_Filled_1"; break;//eEleWater
            case 3: tempStr = "MonsterBlood_Boss_Filled_2"; break;//eEleWood
            case 4: tempStr = "MonsterBlood_Boss_Filled_5"; break;//eEleLight
            case 5: tempStr = "MonsterBlood_Boss_Filled_3"; break;//eEleDark
          }
          // mBloodSprite must be set on the holder. The sprite name is assigned even when it is
          // empty.
          iHum.mBloodSprite.spriteName = tempStr;
          break;
        // Same element restore and sprite choice as 61.
        case 304:
          iHum.mElement = (ePuzzleElement)(int)iHum.mSkillBuff[BuffIdx].mModulus;
          tempStr = string.Empty;
          switch ((byte)iHum.mElement)
          {
            case 0: tempStr = "MonsterBlood_Boss_Empty"; break;//eEleEmpty
            case 1: tempStr = "MonsterBlood_Boss_Filled_4"; break;//eEleFire
            case 2: tempStr = "MonsterBlood_Boss_Filled_1"; break;//eEleWater
            case 3: tempStr = "MonsterBlood_Boss_Filled_2"; break;//eEleWood
            case 4: tempStr = "MonsterBlood_Boss_Filled_5"; break;//eEleLight
            case 5: tempStr = "MonsterBlood_Boss_Filled_3"; break;//eEleDark
          }
          iHum.mBloodSprite.spriteName = tempStr;
          break;
        case 306:
          // This multiplies the first player's heal back by the modulus that AddBuff divided
          // by, rounding to nearest. Example: 100 / 2 → 50, then 50 × 2 → 100.
          Puzzle.Self.mPvEPlayer[0].mHeal = Mathf.FloorToInt(Puzzle.Self.mPvEPlayer[0].mHeal * iHum.mSkillBuff[BuffIdx].mModulus + 0.5f);
          break;    //恢復力回復反射技能
      }
    }
  }

  /// <summary>
  /// 檢查與加入buff到全部隊員身上
  /// </summary>
  /// <param name="iIsUse">只檢查能不能用,false只檢查不加入/true檢查並加入</param>
  /// <param name="iHumAy">全部隊員</param>
  /// <param name="iSkillData">技能資料</param>
  /// <param name="iWhoIdxCast">發動人index</param>
  /// <returns></returns>
  public static bool AddBuff(bool iIsUse, PuzzleHum[] iHumAy, TFileSkillDataC iSkillData, int iWhoIdxCast)
  {
    // Applies a skill to a whole team in two passes, so either every member gets the buff or none
    // does.
    int i;
    bool rCanUse = true;

    //檢查
    for (i = 0; i < iHumAy.Length; i++)
    {
      // &= does not short-circuit, so every member is checked and each bad index is logged even
      // after a failure. An empty team leaves rCanUse true, and nothing is added.
      rCanUse &= AddBuff(false, iHumAy[i], iSkillData, iWhoIdxCast);
    }

    // With iIsUse false only the check runs, and no member is changed.
    if (!iIsUse)
      return rCanUse;

    // One member already carrying the effect, or a caster index outside any member's buff array,
    // blocks the whole team.
    if (!rCanUse)
      return false;

    //加入
    for (i = 0; i < iHumAy.Length; i++)
    {
      // The second pass repeats the duplicate check for each member, but its result is ignored
      // here.
      AddBuff(true, iHumAy[i], iSkillData, iWhoIdxCast);
    }

    // True means the add pass ran over every member, not that each individual call stored
    // something.
    return true;
  }

  /// <summary>
  /// 檢查與加入buff到隊員身上
  /// </summary>
  /// <param name="iIsUse">只檢查能不能用,false只檢查不加入/true檢查並加入</param>
  /// <param name="iHum">被影響人</param>
  /// <param name="iSkillData">技能資料</param>
  /// <param name="iWhoIdxCast">發動人index</param>
  /// <returns></returns>
  public static bool AddBuff(bool iIsUse, PuzzleHum iHum, TFileSkillDataC iSkillData, int iWhoIdxCast)
  {
    // The caster index selects the slot in mSkillBuff, so it must not exceed the last index.
    // GetUpperBound(0) is Length − 1: with 5 slots, index 5 is rejected.
    if (iWhoIdxCast > iHum.mSkillBuff.GetUpperBound(0))
    {
      Debug.LogError("AddBuff parameter iWhoIdxCast error :" + iWhoIdxCast);
      return false;
    }

    // Any slot already holding the same effect blocks the new one, whichever caster placed it. One
    // character never carries two copies of the same effect.
    if (IsHaveBuffEff(iHum, iSkillData.Effect))
    {
      //有一樣的Buff了
      return false;
    }

    // Check-only calls stop here without side effects.
    if (!iIsUse)
      return true;

    // Only the listed effect IDs are stored. Any other effect passes the checks and stores
    // nothing, but still rebuilds mBuff and returns true.
    switch (iSkillData.Effect)
    {
      case 301:
      case 302:
      case 303:
      case 304:
      case 306:
      case 309: //只能移動火屬性
      case 310: //只能移動水屬性
      case 311: //只能移動木屬性
      case 312: //只能移動光屬性
      case 313: //只能移動闇屬性
      case 326:
      case 330: //隊伍中存在職業傳承無法移動屬性板
      case 331: //隊伍中存在職業朋友無法移動屬性板
      case 332: //隊伍中存在職業攻擊無法移動屬性板
      case 333: //隊伍中存在職業防守無法移動屬性板
      case 334: //隊伍中存在職業輔助無法移動屬性板
      case 335: //隊伍中存在職業進化無法移動屬性板
      case 336: //隊伍中存在職業堅強無法移動屬性板
      case 337: //隊伍中存在職業心靈無法移動屬性板
      case 338:
      case 344: //火和水無法移動
      case 345: //光和闇無法移動
      case 346: //木和水無法移動
      case 347: //火,木和水無法移動
      case 348: //火,水,木和光無法移動
      case 349: //火,水,木,闇和光無法移動
      case 350: //是對方移動時間減少(含自身技能)
      case 37:
      case 38:
      case 39:
      case 40:
      case 41:
      case 42:
      case 43:
      case 45:
      case 48:
      case 49:
      case 50:
      case 52:
      case 61:
      case 63:
      case 64:  //RC回合結束，恢復回合最大血量的%數
      case 65:
      case 92:  //隊長HP降低，隊伍總攻擊力增加
        // Writes a new PuzzleBuff into the caster's slot, replacing whatever buff that caster had
        // there before.
        AddBuff(ref iHum.mSkillBuff[iWhoIdxCast], iSkillData);
        break;
    }

    // The first player's heal is divided once here, when the buff is added.
    if (iSkillData.Effect == 306)
      Puzzle.Self.mPvEPlayer[0].mHeal = Mathf.FloorToInt(Puzzle.Self.mPvEPlayer[0].mHeal / iSkillData.Modulus + 0.5f);

    //更新Buff效果
    UpdateBuff(iHum);

    // True is returned for stored and unlisted effects alike; only the index and duplicate checks
    // above return false.
    return true;
  }

  /// <summary>
  /// 檢查角色有沒有這個效果
  /// </summary>
  /// <param name="iHum">被影響人</param>
  /// <param name="iEffect">技能效果</param>
  /// <returns>該人有沒有該技能的效果</returns>
  public static bool IsHaveBuffEff(PuzzleHum iHum, int iEffect)
  {
    // Linear scan over every slot. The first non-null slot with a matching effect answers true.
    for (int i = 0; i < iHum.mSkillBuff.Length; i++)
    {
      if (iHum.mSkillBuff[i] != null && iHum.mSkillBuff[i].mEffect == iEffect)
      {
        return true;
      }
    }

    // An empty or all-null buff array gives false.
    return false;
  }

  /// <summary>
  /// 計算角色特定技能效果ID
  /// </summary>
  /// <param name="iHum">被影響人</param>
  /// <param name="iEffect">技能效果</param>
  /// <returns>角色特定技能效果ID</returns>
  public static float SkillBuffIndex(PuzzleHum iHum, int iEffect)
  {
    // Returns the last slot whose effect matches, as a float, or −1 when none does. Because
    // AddBuff keeps effects unique per character, there is normally at most one match.
    float tIndex = -1;
    for (int i = 0; i < iHum.mSkillBuff.Length; i++)
    {
      if (iHum.mSkillBuff[i] != null && iHum.mSkillBuff[i].mEffect == iEffect)
      {
        tIndex = i;
      }
    }
    return tIndex;
  }

  /// <summary>
  /// 添加Buff效果
  /// </summary>
  /// <param name="iBuff">角色Buff</param>
  /// <param name="iSkillData">技能資料</param>
  public static void AddBuff(ref PuzzleBuff iBuff, TFileSkillDataC iSkillData)
  {
    // Always allocates a new entry, so the slot never shares an object with an earlier buff.
    iBuff = new PuzzleBuff();
    iBuff.mEffect = iSkillData.Effect;
    // mRound starts at the skill's RC, and ReduceBuffRound lowers it once per call.
    iBuff.mRound = iSkillData.RC;
    iBuff.mModulus = iSkillData.Modulus;
    iBuff.mID = iSkillData.ID;
  }

  /// <summary>
  /// 更新發動技能隊員的Buff
  /// </summary>
  /// <param name="iHum">被影響人</param>
  public static void UpdateBuff(PuzzleHum iHum)
  {
    // A fresh zero array on every call means mBuff is rebuilt from scratch from the stored buffs.
    // Removing a buff and rebuilding drops its effect without any undo step. The length of 255
    // limits usable slots to indices 0 through 254.
    iHum.mBuff = new float[255];

    // Each non-null slot contributes. Effects are unique per character, so no effect applies
    // twice, but different effects may land in the same slot.
    for (int i = 0; i < iHum.mSkillBuff.Length; i++)
    {
      if (iHum.mSkillBuff[i] != null)
      {
        switch (iHum.mSkillBuff[i].mEffect)
        {
          // Effects 37 and 50 both feed DmgReducePer through the reduction rule, so holding both
          // gives 1 − (1 − a)(1 − b).
          case 37: AddReducePerAttr(eHumAttr.DmgReducePer, iHum.mSkillBuff[i].mModulus, ref iHum.mBuff); break;
          // Flat or multiplier-style buffs go through AddAttr. On the fresh array, the slot simply
          // becomes the buff's mModulus.
          case 38: AddAttr(eHumAttr.DmgReduceDec, iHum.mSkillBuff[i].mModulus, ref iHum.mBuff); break;
          case 39: AddReducePerAttr(eHumAttr.FireReducePer, iHum.mSkillBuff[i].mModulus, ref iHum.mBuff); break;
          case 40: AddReducePerAttr(eHumAttr.WoodReducePer, iHum.mSkillBuff[i].mModulus, ref iHum.mBuff); break;
          case 41: AddReducePerAttr(eHumAttr.WaterReducePer, iHum.mSkillBuff[i].mModulus, ref iHum.mBuff); break;
          case 42: AddReducePerAttr(eHumAttr.LightReducePer, iHum.mSkillBuff[i].mModulus, ref iHum.mBuff); break;
          case 43: AddReducePerAttr(eHumAttr.DarkReducePer, iHum.mSkillBuff[i].mModulus, ref iHum.mBuff); break;
          case 45: AddAttr(eHumAttr.DefReduceDec, iHum.mSkillBuff[i].mModulus, ref iHum.mBuff); break;
          case 48: AddReducePerAttr(eHumAttr.DefReducePer, iHum.mSkillBuff[i].mModulus, ref iHum.mBuff); break;
          case 49: AddAttr(eHumAttr.PoisonDecHp, iHum.mSkillBuff[i].mModulus, ref iHum.mBuff); break;
          case 50: AddReducePerAttr(eHumAttr.DmgReducePer, iHum.mSkillBuff[i].mModulus, ref iHum.mBuff); break;
          case 52: AddAttr(eHumAttr.StopMoveEleTime, iHum.mSkillBuff[i].mModulus, ref iHum.mBuff); break;
          // Stores the holder's current element byte in ChgEleFreeze: element 3 stores 3.0, while
          // element 0 stores 0.
          case 61:
            AddAttr(eHumAttr.ChgEleFreeze, (byte)iHum.mElement, ref iHum.mBuff);
            // Called on every rebuild while the buff is present, not only when the buff is first
            // added.
            Puzzle.Self.DoChgEleFreeze();
            break;
          case 63: AddAttr(eHumAttr.PoisonDecHealHp, iHum.mSkillBuff[i].mModulus, ref iHum.mBuff); break;
          case 64: AddAttr(eHumAttr.RoundAddHp, iHum.mSkillBuff[i].mModulus, ref iHum.mBuff); break;
          case 65: AddAttr(eHumAttr.PoisonDecHp_2, iHum.mSkillBuff[i].mModulus, ref iHum.mBuff); break;
          case 92: AddAttr(eHumAttr.GroupATKBuf, iHum.mSkillBuff[i].mModulus, ref iHum.mBuff); break;  //隊長HP降低，隊伍總攻擊力增加

          // These switch slots are set to 1, because AddAttr with factor 1 on a fresh slot gives
          // exactly 1. The slot chosen depends on the holder's element, and an unhandled element
          // sets nothing.
          case 301:
            switch (iHum.mElement)
            {
              case ePuzzleElement.Wood: AddAttr(eHumAttr.OnlyFireAtk, 1, ref iHum.mBuff); break;
              case ePuzzleElement.Fire: AddAttr(eHumAttr.OnlyWaterAtk, 1, ref iHum.mBuff); break;
              case ePuzzleElement.Water: AddAttr(eHumAttr.OnlyWoodAtk, 1, ref iHum.mBuff); break;
              case ePuzzleElement.Dark: AddAttr(eHumAttr.OnlyLightAtk, 1, ref iHum.mBuff); break;
              case ePuzzleElement.Bright: AddAttr(eHumAttr.OnlyDarkAtk, 1, ref iHum.mBuff); break;
              default: break;
            }
            break;
          // Same element-to-slot mapping as 301, using the Heal-prefixed slots.
          case 302:
            switch (iHum.mElement)
            {
              case ePuzzleElement.Wood: AddAttr(eHumAttr.HealOnlyFireAtk, 1, ref iHum.mBuff); break;
              case ePuzzleElement.Fire: AddAttr(eHumAttr.HealOnlyWaterAtk, 1, ref iHum.mBuff); break;
              case ePuzzleElement.Water: AddAttr(eHumAttr.HealOnlyWoodAtk, 1, ref iHum.mBuff); break;
              case ePuzzleElement.Dark: AddAttr(eHumAttr.HealOnlyLightAtk, 1, ref iHum.mBuff); break;
              case ePuzzleElement.Bright: AddAttr(eHumAttr.HealOnlyDarkAtk, 1, ref iHum.mBuff); break;
              default: break;
            }
            break;
          case 303: AddAttr(eHumAttr.OnlyWeaponAtk, 1, ref iHum.mBuff); break;
          // Stores the holder's current element byte in RandomEle and calls
          // Puzzle.Self.DoRandomEle on each rebuild. RoundEndClearBuff later restores the element
          // from mModulus.
          case 304:
            AddAttr(eHumAttr.RandomEle, (byte)iHum.mElement, ref iHum.mBuff);
            Puzzle.Self.DoRandomEle();
            break;
          // The first player's heal is divided once in AddBuff when the buff is added.
          // RoundEndClearBuff multiplies it back when the buff ends. A rebuild leaves it alone.
          case 306: break;
          // Movement-lock buffs set one or more Stop slots to 1. The multi-element variants 344 to
          // 349 below combine several of them.
          case 309: //只能移動火屬性
            AddAttr(eHumAttr.StopFireMove, 1, ref iHum.mBuff);
            break;
          case 310: //只能移動水屬性
            AddAttr(eHumAttr.StopWaterMove, 1, ref iHum.mBuff);
            break;
          case 311: //只能移動木屬性
            AddAttr(eHumAttr.StopWoodMove, 1, ref iHum.mBuff);
            break;
          case 312: //只能移動光屬性
            AddAttr(eHumAttr.StopLightMove, 1, ref iHum.mBuff);
            break;
          case 313: //只能移動闇屬性
            AddAttr(eHumAttr.StopDarkMove, 1, ref iHum.mBuff);
            break;
          // Sets NoSkillHurt to 1 while the buff is stored.
          case 326:
            AddAttr(eHumAttr.NoSkillHurt, 1, ref iHum.mBuff);
            break;
          // Kind-based movement locks 330 to 337 each set a single slot to 1.
          case 330: //隊伍中存在職業傳承無法移動屬性板
            AddAttr(eHumAttr.StopKindSptMove, 1, ref iHum.mBuff);
            break;
          case 331: //隊伍中存在職業朋友無法移動屬性板
            AddAttr(eHumAttr.StopKindAvgMove, 1, ref iHum.mBuff);
            break;
          case 332: //隊伍中存在職業攻擊無法移動屬性板
            AddAttr(eHumAttr.StopKindAtkMove, 1, ref iHum.mBuff);
            break;
          case 333: //隊伍中存在職業防守無法移動屬性板
            AddAttr(eHumAttr.StopKindDefMove, 1, ref iHum.mBuff);
            break;
          case 334: //隊伍中存在職業輔助無法移動屬性板
            AddAttr(eHumAttr.StopKindSupMove, 1, ref iHum.mBuff);
            break;
          case 335: //隊伍中存在職業進化無法移動屬性板
            AddAttr(eHumAttr.StopKindEvoMove, 1, ref iHum.mBuff);
            break;
          case 336: //隊伍中存在職業堅強無法移動屬性板
            AddAttr(eHumAttr.StopKindStgMove, 1, ref iHum.mBuff);
            break;
          case 337: //隊伍中存在職業心靈無法移動屬性板
            AddAttr(eHumAttr.StopSkill, 1, ref iHum.mBuff);
            break;
          // Sets NoHurt to 1 while the buff is stored.
          case 338:
            AddAttr(eHumAttr.NoHurt, 1, ref iHum.mBuff);
            break;
          // Combined locks set each listed slot to 1. When different effects share a slot it still
          // stays 1, because Max(1, 1) × 1 = 1.
          case 344: //火和水無法移動
            AddAttr(eHumAttr.StopFireMove, 1, ref iHum.mBuff);
            AddAttr(eHumAttr.StopWaterMove, 1, ref iHum.mBuff);
            break;
          case 345: //光和闇無法移動
            AddAttr(eHumAttr.StopLightMove, 1, ref iHum.mBuff);
            AddAttr(eHumAttr.StopDarkMove, 1, ref iHum.mBuff);
            break;
          case 346: //木和水無法移動
            AddAttr(eHumAttr.StopWoodMove, 1, ref iHum.mBuff);
            AddAttr(eHumAttr.StopWaterMove, 1, ref iHum.mBuff);
            break;
          case 347: //火,木和水無法移動
            AddAttr(eHumAttr.StopFireMove, 1, ref iHum.mBuff);
            AddAttr(eHumAttr.StopWaterMove, 1, ref iHum.mBuff);
            AddAttr(eHumAttr.StopWoodMove, 1, ref iHum.mBuff);
            break;
          case 348: //火,水,木和光無法移動
            AddAttr(eHumAttr.StopLightMove, 1, ref iHum.mBuff);
            AddAttr(eHumAttr.StopFireMove, 1, ref iHum.mBuff);
            AddAttr(eHumAttr.StopWaterMove, 1, ref iHum.mBuff);
            AddAttr(eHumAttr.StopWoodMove, 1, ref iHum.mBuff);
            break;
          case 349: //火,水,木,闇和光無法移動
            AddAttr(eHumAttr.StopLightMove, 1, ref iHum.mBuff);
            AddAttr(eHumAttr.StopFireMove, 1, ref iHum.mBuff);
            AddAttr(eHumAttr.StopWaterMove, 1, ref iHum.mBuff);
            AddAttr(eHumAttr.StopWoodMove, 1, ref iHum.mBuff);
            AddAttr(eHumAttr.StopDarkMove, 1, ref iHum.mBuff);
            break;
          // Sets DecMoveTime to 1. The amount of time to reduce is not stored in this slot.
          case 350: //是對方移動時間減少(含自身技能)
            AddAttr(eHumAttr.DecMoveTime, 1, ref iHum.mBuff);
            break;
          // Every effect that AddBuff stores has a case above, so this log is reached only for
          // entries placed in mSkillBuff some other way. Such an entry adds nothing to mBuff.
          default: Debug.LogError(iHum.name + " UpdateBuff dont have this effect " + iHum.mSkillBuff[i].mEffect); break;
        }
      }
    }
  }

  /// <summary>
  /// 覺醒技能增量計算
  /// </summary>
  public static void AddAwakeSkillNum(PuzzleHum iHum, byte iSkillIdx, int[] iBonus, int[] iEqID, byte iMark)
  {
    // NpcID 0 means there is no character data to look up, so nothing is added.
    if (iHum.mNpcID == 0)
      return;
    // Characters without an awakening record get nothing.
    if (!TAwakeSkill.Self.mData.IsHave(iHum.mNpcID))
      return;
    // Both arrays must hold exactly three entries. Any other length returns silently without
    // changing stats.
    if (iBonus.Length != 3)
      return;
    if (iEqID.Length != 3)
      return;

    // iSkillIdx selects one awakening entry for this character. Its AwakeNum, NeedEQ and AwakeFlag
    // act as three independent gates, and each gate is skipped when its value is 0.
    TAwakeSkillData awake = TAwakeSkill.Self.mData.FindData(iHum.mNpcID);

    if (awake.Skill[iSkillIdx].AwakeNum != 0) //覺醒技能需要達成等級
    {
      // The requirement is met by the sum of the three bonus values: bonuses 2, 3 and 1 total 6,
      // which passes an AwakeNum of 5 and fails one of 7.
      int awakeNum = iBonus[0] + iBonus[1] + iBonus[2];
      if (awakeNum < awake.Skill[iSkillIdx].AwakeNum) return;
    }

    if (awake.Skill[iSkillIdx].NeedEQ != 0) //覺醒技能需求裝備
    {
      bool fitEQ = false;
      // Any one of the three equipment IDs matching NeedEQ is enough. The loop keeps scanning
      // after a match, which changes nothing.
      for (int i = 0; i < iEqID.Length; i++)
        if (iEqID[i] == awake.Skill[iSkillIdx].NeedEQ)
        {
          fitEQ = true;
        }

      if (!fitEQ)
        return;
    }

    if (awake.Skill[iSkillIdx].AwakeFlag != 0) //旗標檢查
    {
      // The position tested in iMark is iSkillIdx + 2, so entry 0 checks position 2 and entry 1
      // checks position 3.
      if (!GMark.Is(iMark, iSkillIdx + 2))
      {
        return;
      }
    }

    //數值直接增減
    TFileSkillDataC sdata = TFileSkill.Self.mSkill.FindData(awake.Skill[iSkillIdx].SkillID);
    // Effects 900 to 906 truncate Modulus to int, so 12.9 adds 12. Nothing records that the bonus
    // was applied, so calling again for the same entry adds it again. Unlisted effects change
    // nothing.
    switch (sdata.Effect)
    {
      case 900: iHum.mAtk += (int)sdata.Modulus; break; //900：攻擊力直接增加
      // Whenever MaxHp grows, current HP is refilled to the new maximum rather than raised by the
      // same amount.
      case 901: iHum.mMaxHp += (int)sdata.Modulus; iHum.mHp = iHum.mMaxHp; break; //901：血量直接增加
      case 902: iHum.mHeal += (int)sdata.Modulus; break; //902：恢復力直接增加
      case 903: //903：攻擊力、血量直接增加
        iHum.mAtk += (int)sdata.Modulus;
        iHum.mMaxHp += (int)sdata.Modulus;
        iHum.mHp = iHum.mMaxHp;
        break;
      case 904: //904：攻擊力、恢復力直接增加
        iHum.mAtk += (int)sdata.Modulus;
        iHum.mHeal += (int)sdata.Modulus;
        break;
      case 905: //905：血量、恢復力直接增加
        iHum.mMaxHp += (int)sdata.Modulus;
        iHum.mHeal += (int)sdata.Modulus;
        iHum.mHp = iHum.mMaxHp;
        break;
      case 906: //906：攻擊力、血量、恢復力直接增加
        iHum.mAtk += (int)sdata.Modulus;
        iHum.mMaxHp += (int)sdata.Modulus;
        iHum.mHeal += (int)sdata.Modulus;
        iHum.mHp = iHum.mMaxHp;
        break;

      // Effects 940 to 943 split the amounts between fields: RC, a byte, and Modulus feed
      // different stats, as their notes state.
      case 940: //940：攻擊力、血量直接增加(MaxHp,Atk = Modulus,RC)
        iHum.mAtk += sdata.RC;
        iHum.mMaxHp += (int)sdata.Modulus;
        iHum.mHp = iHum.mMaxHp;
        break;
      case 941: //941：攻擊力、恢復力直接增加(Atk,Heal = Modulus,RC)
        iHum.mAtk += (int)sdata.Modulus;
        iHum.mHeal += sdata.RC;
        break;
      case 942: //942：血量、恢復力直接增加(MaxHp,Heal = Modulus,RC)
        iHum.mMaxHp += (int)sdata.Modulus;
        iHum.mHeal += sdata.RC;
        iHum.mHp = iHum.mMaxHp;
        break;
      case 943: //943：攻擊力、血量、回復力直接增加(MaxHp,Atk,Heal = Modulus,RC,RC/2)
        iHum.mAtk += sdata.RC;
        iHum.mMaxHp += (int)sdata.Modulus;
        // RC / 2 is integer division, so RC 7 adds 3 to heal.
        iHum.mHeal += sdata.RC / 2;
        iHum.mHp = iHum.mMaxHp;
        break;
    }
  }
}
