using UnityEngine;

/// <summary>
/// A particle effect fired on demand (a cleared stone, a heart light): Emit restarts every
/// particle system of the effect from its beginning.
/// </summary>
public class ParticalController : MonoBehaviour
{
	public void Emit()
	{
		ParticleSystem[] aSystemAy = GetComponentsInChildren<ParticleSystem>(true);
		for (int i = 0; i < aSystemAy.Length; i++)
		{
			aSystemAy[i].Stop(false);
			aSystemAy[i].Clear(false);
			aSystemAy[i].Play(false);
		}
	}
}
