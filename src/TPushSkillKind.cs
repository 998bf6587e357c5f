/// <summary>
/// Team-skill (formation) kinds. KShieldRestore is the plain kind; a monster whose FMT is above it
/// has a team skill of its own.
/// </summary>
public enum TPushSkillKind
{
    KShieldRestore
}
