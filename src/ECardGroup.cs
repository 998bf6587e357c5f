/// <summary>
/// Monster group (the GRP column of the monster table). Totem cards (group 8) feed a power mix
/// bonus when their element matches the base soldier's.
/// </summary>
public enum ECardGroup
{
    Totem = 8
}
