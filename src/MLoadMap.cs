/// <summary>
/// The login maps (CSystem.cLoginMapType).
/// </summary>
public static class MLoadMap
{
	/// <summary>
	/// Login map kinds, as CSystem.cLoginMapType holds them.
	/// </summary>
	public static class GoType
	{
		/// <summary>The 3D login map (TLoginMap), with its "effect" child.</summary>
		public const int LoginMap = 1;
		/// <summary>The soldier-select map: the new player's soldier is born on the map, so no
		/// cutscene is replayed after creation and the look animation is reported at once.</summary>
		public const int BirthOfSoldierMap = 3;
	}
}
