using UnityEngine;

/// <summary>
/// A row of the equipment list: its object and button, the bag position it shows (EItemIdx), the
/// equipment kind (0 weapon, 1 armor, 2 props) and its state.
/// </summary>
public struct TToolData
{
    public GameObject Obj;
    public UIButtonMessage BtnEvent;
    public ushort EItemIdx;
    public byte Kind;
    public bool Show;
    public bool IsUse;
    public bool IsTakeoff;
}
