/// <summary>
/// Four modes valued 0 to 3, with None as the zero default.
/// </summary>
public enum eKachaMode
{
    None,
    Kacha,
    CardPackage,
    SecretStore
}
