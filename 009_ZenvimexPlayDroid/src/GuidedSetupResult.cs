namespace Zenvimex.Play.Droid
{
  /// <summary>
  /// SUCCESS is the zero value, so an unset result reads as success.
  /// </summary>
  public enum GuidedSetupResult
  {
    SUCCESS,
    ERROR,
    CONNECTION
  }
}
