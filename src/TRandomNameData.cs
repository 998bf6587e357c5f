/// <summary>
/// A row of the random-name table (SangoGemRandomName): a first part and a second part; a random
/// name joins one of each. A row may carry only one of the two.
/// </summary>
public struct TRandomNameData
{
	public string FirstStr;
	public string SecondStr;
}
