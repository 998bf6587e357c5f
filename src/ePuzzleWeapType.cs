/// <summary>
/// Ten lowercase members set explicitly to consecutive values 0 through 9.
/// </summary>
public enum ePuzzleWeapType
{
    un=0,
    hal=1,
    gsw=2,
    sw=3,
    mace=4,
    fan=5,
    stave=6,
    bow=7,
    or=8,
    heart=9
}
