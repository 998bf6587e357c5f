/// <summary>
/// Colour tone of the 3D camera, taken from a stage's FIT value. CC_Null is the plain view; the
/// other tones are the filters the CameraColor bundle holds ("Color_{value}").
/// </summary>
public enum eCameraColor
{
	CC_Null = 0,
}
