/// <summary>
/// The face texture (Str) a body type (Body, two letters) with a face type shows for an emotion
/// (ID) (SangoGemFaceEmotionStr).
/// </summary>
public struct TFaceEmotionStr
{
    public int ID;
    public string Body;
    public int FaceType;
    public string Str;
}
