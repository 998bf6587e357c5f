using UnityEngine;

/// <summary>
/// A row of the pass-stage screen: the row object, its five soldier pictures and its texts.
/// </summary>
public struct TPassSatgePlayerData
{
    public GameObject Player;
    public GameObject[] SoldierAy;
    public TextMesh Name;
    public TextMesh Rank;
    public TextMesh FightPower;
    public TextMesh Evaluate;
    public UIFilledSprite Element;
}
