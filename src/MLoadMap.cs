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
		/// <summary>The welcome map (CSystem.LoginType.NEW_LOGIN_MAP): the player is made without an
		/// NPC pick, so no role cutscene plays after creation and the look animation is reported at
		/// once.</summary>
		public const int BirthOfSoldierMap = 2;
	}
}
