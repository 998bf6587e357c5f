/// <summary>
/// WP_Count is 20, which equals the number of members before it, WP_Null included, so new effects
/// must go above it.
/// </summary>
public enum eWeatherParticle
{
    WP_Null = 0,
    WP_Leaf_Green,
    WP_Cloudy,
    WP_Rain,
    WP_Snow,
    WP_Storm,
    WP_Leaf_Trash,
    WP_Sakura,
    WP_BigRain,
    WP_Clover,
    WP_Firefly,
    WP_FireWork,
    WP_Flower,
    WP_GhostFire,
    WP_Lightning1,
    WP_Lightning2,
    WP_Maple,
    WP_Ice,
    WP_Bullions,
    WP_RedEnvelope,
    WP_Count
}
