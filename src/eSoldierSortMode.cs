/// <summary>
/// Soldier list sort keys; SortBySerial (0) orders by the soldier's serials.
/// </summary>
public enum eSoldierSortMode
{
    SortBySerial
}
