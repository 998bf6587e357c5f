/*
 * Holds a GameObject together with a byte-sized counter, mReferCnt. It has no behaviour.
 */
using UnityEngine;

public class sBundleContent
{
	public sBundleContent() { }
	public byte mReferCnt { get; set; }
	public GameObject mGo { get; set; }
}
