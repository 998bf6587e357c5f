/*
 * Holds a byte buffer with a position and length; the copy constructor gives the new instance its
 * own copy of the bytes.
 */
using System;

public class ByteArray
{
	public ByteArray()
	{
		this.Index = 0;
		this.Size = 0;
		this.Data = new byte[0];
	}

	public ByteArray(ByteArray iByteArray)
	{
		this.Index = iByteArray.Index;
		this.Size = iByteArray.Size;
		this.Data = new byte[iByteArray.Data.Length];
		Array.Copy(iByteArray.Data, this.Data, iByteArray.Data.Length);
	}

	public int Index;

	public int Size;

	public byte[] Data;
}
