/*
 * Holds one AnimationClip inside a ScriptableObject, assigned by the constructor.
 */
using UnityEngine;

public class AnimHolder : ScriptableObject
{
	public AnimationClip mContent;

	public AnimHolder(AnimationClip aContent)
	{
		mContent = aContent;
	}
}
