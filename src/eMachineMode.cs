/// <summary>
/// Byte-backed, with Tablet as 0, the default, and Phone as 1.
/// </summary>
public enum eMachineMode : byte
{
    Tablet,
    Phone
}
