/// <summary>
/// Values step by ten from 10 to 40, so zero has no name.
/// </summary>
public enum eResourceKind
  { Glory       = 10
  , Resource    = 20
  , Contribution= 30
  , Granary     = 40
  }
