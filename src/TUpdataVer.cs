/// <summary>
/// Installed version of each download pack and whether the pack is taken (UpdateVer30.xml).
/// A Ver is 0 until the pack list reports a version; a closed pack is asked for as "c".
/// </summary>
public struct TUpdataVer
{
	public ulong BasicVer;
	public bool BasicIsOpen;

	public ulong SodierVer;
	public bool SodierIsOpen;

	public ulong AnimVer;
	public bool AnimIsOpen;

	public ulong RoomVer;
	public bool RoomIsOpen;

	public ulong MusicVer;
	public bool MusicIsOpen;

	public ulong BasicSodierVer;
	public bool BasicSodierIsOpen;

	public ulong VideoVer;
	public bool VideoIsOpen;

	public ulong FinalVer;
	public bool FinalIsOpen;
}
