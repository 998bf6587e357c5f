/// <summary>
/// A gift waiting for the player. Kind says what it is (1 gold, 2 silver, ..., 5 soldier,
/// 6 equipment, ...), Value1..3 its id/amount; TextID names the web title.
/// </summary>
public struct TGiftType
{
    public byte Kind;
    public int TextID;
    public int Value1;
    public int Value2;
    public int Value3;
}
