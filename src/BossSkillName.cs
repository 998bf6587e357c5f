using UnityEngine;
using System.Collections;

/// <summary>
/// The banner with a boss skill's name, shown in the middle of the battle screen before the boss's
/// skill cut-in. SetBossSkillName pops the name in, holds it and fades it out; the boss attack waits
/// for it to end before the camera moves to the boss.
/// </summary>
public class BossSkillName : MonoBehaviour
{
    static readonly Vector3 NamePos = new Vector3(0f, 60f, -150f);
    static readonly Vector3 NameScale = new Vector3(40f, 40f, 1f);
    static readonly Color NameColor = new Color(1f, 0.85f, 0.2f, 1f);
    const float AppearTime = 0.2f;
    const float HoldTime = 0.8f;
    const float DisappearTime = 0.3f;

    UILabel mNameLabel;

    void Awake()
    {
        GameObject aObj = Resources.Load("Puzzle/NGUILabel") as GameObject;
        GameObject aLabelObj = Instantiate(aObj) as GameObject;
        aLabelObj.name = "BossSkillName";
        mNameLabel = aLabelObj.GetComponent<UILabel>();
        aLabelObj.transform.parent = Puzzle.Self.mUI.transform;
        aLabelObj.transform.localPosition = NamePos;
        aLabelObj.transform.localScale = NameScale;
        mNameLabel.color = NameColor;
        aLabelObj.SetActive(false);
    }

    void OnDestroy()
    {
        if (mNameLabel != null)
        {
            Destroy(mNameLabel.gameObject);
        }
    }

    /// <summary>
    /// Shows the name of skill iSkillID from the skill table. A skill the table does not have shows
    /// nothing and ends at once.
    /// </summary>
    public IEnumerator SetBossSkillName(ushort iSkillID)
    {
        if (TFileSkill.Self == null || !TFileSkill.Self.mSkill.IsHave(iSkillID))
        {
            yield break;
        }
        TFileSkillDataC aSkillData = TFileSkill.Self.mSkill.FindData(iSkillID);
        mNameLabel.text = TUITextManager.Self.GetUIText(aSkillData.NameID);
        mNameLabel.alpha = 1f;
        mNameLabel.gameObject.SetActive(true);

        // Pops in from twice its size.
        foreach (Vector3 aScale in FunMono.Line(NameScale * 2, NameScale, AppearTime))
        {
            mNameLabel.transform.localScale = aScale;
            yield return null;
        }
        yield return new WaitForSeconds(HoldTime);
        foreach (float aAlpha in FunMono.Line(1f, 0f, DisappearTime))
        {
            mNameLabel.alpha = aAlpha;
            yield return null;
        }
        mNameLabel.gameObject.SetActive(false);
        mNameLabel.transform.localScale = NameScale;
    }
}
