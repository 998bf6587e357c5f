using System.Collections;
using UnityEngine;

/// <summary>
/// Holder of the combined sort-and-filter screen. The screens now use TSoldierSortManager and
/// TSoldierFilterManager, so nothing builds it; Free only releases it if something did.
/// </summary>
public class TSoldierSortFilterManager
{
	public static TSoldierSortFilterManager Self;
	public MSoldierFilterUI mUI;

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		Self.mUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.SoldierFilter);
		Self.mUI.Free();
		Self = null;
	}
}
