using System.Collections.Generic;

/// <summary>
/// The main wars of one war kind, in order (War[WID - 1]).
/// </summary>
public class TFileWarKind
{
    public TFileMainWar[] War;

    /// <summary>
    /// Groups stages of one kind by main war. Each entry is (main war, stage ID); main wars are
    /// numbered from 1 and missing numbers give empty wars.
    /// </summary>
    public static TFileWarKind Build(List<KeyValuePair<int, int>> iStageAy)
    {
        int aMax = 0;
        foreach (KeyValuePair<int, int> aStage in iStageAy)
        {
            aMax = System.Math.Max(aMax, aStage.Key);
        }
        List<int>[] aListAy = new List<int>[aMax];
        for (int i = 0; i < aMax; i++)
        {
            aListAy[i] = new List<int>();
        }
        foreach (KeyValuePair<int, int> aStage in iStageAy)
        {
            if (aStage.Key >= 1)
            {
                aListAy[aStage.Key - 1].Add(aStage.Value);
            }
        }
        TFileWarKind aKind = new TFileWarKind();
        aKind.War = new TFileMainWar[aMax];
        for (int i = 0; i < aMax; i++)
        {
            aListAy[i].Sort();
            aKind.War[i] = new TFileMainWar();
            aKind.War[i].SecondWarAy = aListAy[i].ToArray();
        }
        return aKind;
    }
}
