/// <summary>
/// The new character the create-player message sends.
/// </summary>
public struct TCreateRole
{
    public string Name;
    public byte Sex;
    public byte Feature;
    public byte PlayerKind;
}
