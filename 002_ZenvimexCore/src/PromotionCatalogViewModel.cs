/*
 * Keeps promotion items' watchlisted flags in line with user-catalog change messages. The flags
 * change only when the update context is such a message. Updates with any other context are
 * ignored, and the base update is not called.
 */
using Zenvimex.Core.Carousels;
using System.Linq;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core
{
    public class PromotionCatalogViewModel : CatalogViewModel
    {
        public PromotionCatalogViewModel(IPhxObjectDataSource<CanvasContentGroup> dataSource, IPhxObjectListConverter<CanvasContentGroup, IPhxCatalogItemViewModel> presenterConverter, IPhxCatalogUpdater catalogUpdater, Phoenix.Core.Carousels.PhxCatalogType catalogType) : base(dataSource, presenterConverter, catalogUpdater, catalogType)
        {
        }

        public override void UpdateTriggered(PhxCatalogChangeReason reason, object context)
        {
            var userCatalogMessage = context as UserCatalogChangeMessage;
            if (userCatalogMessage != null)
            {
                foreach (var pvm in this.Items.OfType<PromoCatalogItemViewModel>())
                {
                    if (pvm.PromoAsset.Show != null)
                    {
                        // A promo matches when any changed asset's ShowId equals its show's Id.
                        // Promos without a show are skipped.
                        if (userCatalogMessage.Assets.FirstOrDefault(arg => arg.ShowId == pvm.PromoAsset.Show.Id) != null)
                        {
                            // PULL or UPDATE marks the item watchlisted, and REMOVE unmarks it.
                            // Any other change type leaves the flag as it was.
                            if (userCatalogMessage.ChangeType == UserCatalogChangeType.PULL || userCatalogMessage.ChangeType == UserCatalogChangeType.UPDATE)
                            {
                                pvm.Watchlisted = true;
                            }
                            else if (userCatalogMessage.ChangeType == UserCatalogChangeType.REMOVE)
                            {
                                pvm.Watchlisted = false;
                            }
                        }
                    }
                }
            }
        }
    }
}
