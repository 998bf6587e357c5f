using UnityEngine;

/// <summary>
/// The five soldier pictures of one team on the team-build screen, built under the team's object
/// in a row. Each slot carries an MItem whose mIdx is the slot number.
/// </summary>
public class TTeamData
{
    public GameObject[] SoldierAy;

    public TTeamData(GameObject iTeamObj)
    {
        SoldierAy = new GameObject[5];
        for (int i = 0; i < SoldierAy.Length; i++)
        {
            SoldierAy[i] = new GameObject("Soldier_" + i);
            iTeamObj.AddChild(SoldierAy[i]);
            SoldierAy[i].LocalScale(Vector3.one);
            // Slots 114 units apart, centred on the team: -228, -114, 0, 114, 228.
            SoldierAy[i].LocalPostion(new Vector3(-228f + 114f * i, 0f, 0f));
            SoldierAy[i].AddComponent<MItem>().mIdx = i;
        }
    }
}
