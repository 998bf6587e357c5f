/// <summary>
/// Carries routing numbers and a payload ByteArray that the constructor starts empty.
/// </summary>
public class TNetMsg
{
	public TNetMsg()
	{
		this.Value = new ByteArray();
	}

	public int Who;

	public byte MsgNo;

	public byte SubNo;

	public ushort GSWho;

	public int GSSN;

	public ByteArray Value;
}
