/// <summary>
/// Which list the friend menu shows. FRIEND is 0, the menu's default list.
/// </summary>
public enum FRIENDLIST_TYPE
{
    FRIEND
}
