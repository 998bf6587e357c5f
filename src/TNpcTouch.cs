using UnityEngine;

/// <summary>
/// Put on each NPC of the login map (with its box collider). A tap whose ray from the 3D camera hits
/// the NPC hands it to the role choice of character creation; bSelect marks the NPC chosen, and
/// the cutscenes read it when they end.
/// </summary>
public class TNpcTouch : MonoBehaviour
{
	/// <summary>
	/// This NPC is the chosen role.
	/// </summary>
	public bool bSelect = false;

	void Update()
	{
		if (TCreatPlayerManager.Self == null || TCreatPlayerManager.Self.mSelectBtnUI == null)
		{
			return;
		}
		if (!TCreatPlayerManager.Self.mSelectBtnUI.mCanSelect)
		{
			return;
		}

		Vector3 aPos;
		if (Input.touchCount > 0)
		{
			Touch aTouch = Input.GetTouch(0);
			if (aTouch.phase != TouchPhase.Began)
			{
				return;
			}
			aPos = aTouch.position;
		}
		else if (Input.GetMouseButtonDown(0))
		{
			aPos = Input.mousePosition;
		}
		else
		{
			return;
		}

		Camera aCamera = MGameSys.Self.mCamera3D;
		if (aCamera == null)
		{
			return;
		}
		RaycastHit aHit;
		if (Physics.Raycast(aCamera.ScreenPointToRay(aPos), out aHit, 10000f) && aHit.collider.gameObject == gameObject)
		{
			TCreatPlayerManager.Self.mSelectBtnUI.SelectNpc(GetNpcIndex());
		}
	}

	/// <summary>
	/// Place of this NPC in the login NPC list (the list order is the role order).
	/// </summary>
	public byte GetNpcIndex()
	{
		SangoAvatar aAvatar = GetComponent<SangoAvatar>();
		int aIdx = TLoginManager.Self.mUI.mLoginNpcList.IndexOf(aAvatar);
		return (byte)Mathf.Max(aIdx, 0);
	}

	public void PlayNpcAni(eSangoAnim iAnim)
	{
		SangoAvatar aAvatar = GetComponent<SangoAvatar>();
		if (aAvatar != null)
		{
			MGameSys.DoStartCoroutine(aAvatar.PlayAnim(iAnim));
		}
	}
}
