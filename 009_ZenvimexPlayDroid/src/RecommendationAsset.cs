using Android.Graphics;
using Zenvimex.Core;
using Zenvimex.Core.Carousels;

namespace Zenvimex.Play.Droid
{
  /// <summary>
  /// Carries a recommendation item as an asset; the item is set only at construction.
  /// </summary>
  public class RecommendationAsset : AssetBase
	{
    #region Properties
    public RecommendationItem RecommendationItem { get; private set; }
    #endregion
    #region Constructors
		public RecommendationAsset(RecommendationItem recommendationItem)
    {
      RecommendationItem = recommendationItem;
    }
    #endregion
	}
}
