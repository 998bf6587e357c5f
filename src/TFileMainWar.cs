/// <summary>
/// A main war of one kind: the IDs of its second wars (stages), in ID order.
/// </summary>
public class TFileMainWar
{
    public int[] SecondWarAy;
}
