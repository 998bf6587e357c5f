/// <summary>
/// Six modes valued 0 to 5, with Member as the zero default.
/// </summary>
public enum eMemberMode
{
    Member,
    Delete,
    Appoint,
    Contribution,
    Granary,
    Main
}
