/// <summary>
/// An awakening skill active in PvP: its effect id, modulus and rounds.
/// </summary>
public struct TPVPAwakeSkill
{
    public ushort ID;
    public float Value;
    public int Round;
}
