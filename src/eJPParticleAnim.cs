/// <summary>
/// None is -1, so Atk, Hit, Run and Win take 0 to 3.
/// </summary>
public enum eJPParticleAnim
{
    None = -1,
    Atk,
    Hit,
    Run,
    Win
}
