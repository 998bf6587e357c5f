/// <summary>
/// Which list the filter screen filters.
/// </summary>
public enum eFilterUIMode
{
    Soldier,
    Equip,
    Member,
    Contribution,
    Group
}
