using UnityEngine;
using System.Collections;

/// <summary>
/// Damage number that flies off a hit: it shows the damage before defence, slides along the hit's
/// direction while counting to the damage taken, stays a moment and hides. Strong hits (element
/// generation) show larger, weak ones (inhibition) smaller; the colour is the attacker's element.
/// </summary>
public class PuzzleHitNum : MonoBehaviour
{
	/// <summary>
	/// All numbers fly at this depth so they draw over the board.
	/// </summary>
	const float cJumpZ = -0.25f;

	ePuzzleElement _mElement;
	UILabel mLabel;
	Vector3 mOrigScale;

	/// <summary>
	/// Element of the attacker; the number takes its colour.
	/// </summary>
	public ePuzzleElement mElement
	{
		get { return _mElement; }
		set
		{
			_mElement = value;
			if (mLabel != null)
			{
				mLabel.color = PuzzleConst.EleColor[(int)value];
			}
		}
	}

	void Awake()
	{
		mLabel = GetComponent<UILabel>();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows a hit at iPos: iAtkBefore first, counting to iAtkAfter while the number moves at
	/// iVelocity (slowing down) for iTime seconds, then hides after as long again.
	/// </summary>
	public IEnumerator PlayHitNum(Vector3 iVelocity, Vector3 iPos, int iAtkBefore, int iAtkAfter, ePuzzleEleRelation iRelation, float iTime)
	{
		if (mOrigScale == Vector3.zero)
		{
			mOrigScale = transform.localScale;
		}
		gameObject.SetActive(true);
		mLabel.color = PuzzleConst.EleColor[(int)mElement];
		switch (iRelation)
		{
			case ePuzzleEleRelation.Generation:
				transform.localScale = mOrigScale * 1.5f;
				break;
			case ePuzzleEleRelation.Inhibition:
				transform.localScale = mOrigScale * 0.8f;
				break;
			default:
				transform.localScale = mOrigScale;
				break;
		}

		Vector3 aPos = new Vector3(iPos.x, iPos.y, cJumpZ);
		transform.position = aPos;
		mLabel.text = iAtkBefore.ToString();

		float aTime = 0f;
		while (aTime < iTime)
		{
			aTime += Time.deltaTime;
			float aRate = Mathf.Clamp01(aTime / iTime);
			aPos += iVelocity * (1f - aRate) * Time.deltaTime;
			transform.position = new Vector3(aPos.x, aPos.y, cJumpZ);
			mLabel.text = Mathf.RoundToInt(Mathf.Lerp(iAtkBefore, iAtkAfter, aRate)).ToString();
			yield return null;
		}
		mLabel.text = iAtkAfter.ToString();
		yield return new WaitForSeconds(iTime);

		transform.localScale = mOrigScale;
		gameObject.SetActive(false);
	}
}
