/*
 * An element-colored light sprite that flies from a source point to a destination point, either in
 * a straight line with a sine hop or along a quadratic Bezier curve. It is shown only while it
 * moves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PuzzleAtkLight : MonoBehaviour
{
	/// <summary>
	/// Set after a Bezier move to the offset from the curve point at 0.8 to the end.
	/// </summary>
	public Vector3 mLastVelocity;

	/// <summary>
	/// Both moves keep this z value.
	/// </summary>
	public float mJumpZ = -0.2383298f;

	private UIFilledSprite mSprite;

	public ePuzzleElement mElement
	{
		get
		{
			return this._mElement;
		}
		// The color is applied only once Awake has found the sprite; a value set earlier changes
		// no color.
		set
		{
			this._mElement = value;
			if (this.mSprite != null)
			{
				this.mSprite.color = PuzzleConst.EleColor[(int)value];
			}
		}
	}

	private ePuzzleElement _mElement { get; set; }

	private void Awake()
	{
		// Outside Boss and GuildBoss maps the light is moved under the AtkLight object beside the
		// element frame.
		if (MLobbyMap.sNowMapState != eMap.Boss && MLobbyMap.sNowMapState != eMap.GuildBoss)
		{
			base.transform.parent = Puzzle.Self.mEle_Frame.transform.parent.FindChild("AtkLight");
		}
		base.transform.localScale = new Vector3(180f, 180f, 1f);
		this.mSprite = base.GetComponent<UIFilledSprite>();
		this.SetActiveRecursively(false);
	}

	public IEnumerator DoJumpMove(Vector3 aSour, Vector3 aDest, float aTime)
	{
		this.SetActiveRecursively(true);
		aDest = new Vector3(aDest.x, aDest.y, this.mJumpZ);
		aSour = new Vector3(aSour.x, aSour.y, this.mJumpZ);
		Vector3 aVelocity = (aDest - aSour) / aTime;
		float aAddTime = 0f;
		// The hop height is half the vertical distance, at least 0.2: a y change of 1 gives 0.5.
		// The sine peaks halfway.
		float aHigh = Mathf.Max(Mathf.Abs(aDest.y - aSour.y) / 2f, 0.2f);
		Vector3 aOrigRunPos = aSour;
		base.gameObject.transform.position = aOrigRunPos;
		yield return false;
		while (aAddTime < aTime)
		{
			aAddTime += Time.deltaTime;
			aOrigRunPos += aVelocity * Time.deltaTime;
			// Upward moves bulge upward and downward moves bulge downward.
			if (aVelocity.y >= 0f)
			{
				base.gameObject.transform.position = aOrigRunPos + new Vector3(0f, Mathf.Sin(3.14159274f * aAddTime / aTime) * aHigh, 0f);
			}
			else
			{
				base.gameObject.transform.position = aOrigRunPos - new Vector3(0f, Mathf.Sin(3.14159274f * aAddTime / aTime) * aHigh, 0f);
			}
			yield return false;
		}
		// Frame steps can pass the end, so the light is placed exactly at aDest.
		base.gameObject.transform.position = aDest;
		this.SetActiveRecursively(false);
		yield break;
	}

	public IEnumerator DoBezierMove(Vector3 aSour, Vector3 aDest, float aTime)
	{
		this.SetActiveRecursively(true);
		Vector3 aOrigRunPos = new Vector3(aSour.x, aSour.y, this.mJumpZ);
		aDest = new Vector3(aDest.x, aDest.y, this.mJumpZ);
		Vector3 aCurvePos = new Vector3(aSour.x, Mathf.Max(aSour.y, aDest.y), this.mJumpZ);
		foreach (Vector3 aPos in FunMono.Bezier(aOrigRunPos, aCurvePos, aDest, aTime))
		{
			base.gameObject.transform.position = aPos;
			yield return true;
		}
		this.mLastVelocity = Extension.QuBezier(aOrigRunPos, aDest, aCurvePos, 0.8f);
		this.mLastVelocity = aDest - this.mLastVelocity;
		this.SetActiveRecursively(false);
		yield break;
	}

	private void Update()
	{
	}
}
