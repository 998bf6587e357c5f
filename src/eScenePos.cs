/// <summary>
/// Byte-backed, with None as 99 and Middle as 0, so the zero default is Middle.
/// </summary>
public enum eScenePos : byte
{  None=99
  ,Middle = 0
  ,MiddleLeft
  ,MiddleRight
  ,Left
  ,Right
}
