/// <summary>
/// A gift title from the web service, cached by id.
/// </summary>
public struct TGiftWebData
{
    public int ID;
    public string Tilte;
}
