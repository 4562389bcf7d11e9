namespace Zenvimex.Play.Droid
{
  public interface IAppsServiceConsumer
  {
    /// <summary>
    /// Hands the consumer the apps service it should use.
    /// </summary>
    void SetAppsService(AppsService service);
  }
}
