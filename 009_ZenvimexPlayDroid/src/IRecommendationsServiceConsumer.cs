namespace Zenvimex.Play.Droid
{
  public interface IRecommendationsServiceConsumer
  {
    /// <summary>
    /// Hands the consumer the recommendations service it should use.
    /// </summary>
    void SetRecommendationsService(RecommendationsService service);
  }
}
