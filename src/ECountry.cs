/// <summary>
/// Country of the build. It indexes CSystem.CountryAy, the suffix that marks a bundle packed for
/// one language (Pad_ + name + suffix + .unity3d).
/// </summary>
public enum ECountry
{
	TW,
	HK,
	SC,
	MA,
	TAI,
	EN,
	KR,
	ID
}
