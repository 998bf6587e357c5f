/// <summary>
/// The guild's buildings, numbered as the guild build messages and the building menu rows number
/// them: 0 the main castle (the guild level), 1 to 4 the buildings whose levels raise attack, hit
/// points, recovery and energy.
/// </summary>
public enum eBuildingKind
{
	MainCastle = 0,
	Weapon = 1,
	Pharmacy = 2,
	Military = 3,
	Wine = 4
}
