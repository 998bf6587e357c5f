/// <summary>
/// The movie playing in a battle, if any: the battle's auto and manual buttons skip it through
/// mPlayer.
/// </summary>
public class TMovie
{
	public static TMovie Self = null;
	public MMoviePlayer mPlayer;
}
