/*
 * A catalog item view model for one recommendation. It carries the card and badge drawables, the
 * card width, the item and the service that reports on it. Its impression runnable and click
 * handler each do nothing unless both Item and RecommendationsService are set.
 */
using System;

using Android.Graphics.Drawables;

using MvvmCross.Platform.Core;

using Phoenix.Core.Carousels;
using Phoenix.Platform.Droid;
using Zenvimex.Core;
using Zenvimex.Core.Carousels;

using Java.Lang;
using Phoenix.Core;
using Com.Google.Android.Tvrecommendations;

namespace Zenvimex.Play.Droid
{
    public class RecommendationCatalogItemViewModel : CatalogItemViewModel
    {
        public Drawable TileDrawable { get; set; }

        public Drawable IconDrawable { get; set; }

        public int Width { get; set; }

        public RecommendationItem Item { get; set; }

        public RecommendationsService RecommendationsService { get; set; }
        
        public Runnable ImpressionRunnable { get; private set; }

        public RecommendationCatalogItemViewModel(AssetBase asset) : base(asset)
        {
           
            // One runnable per instance, so the view holder can cancel exactly the callback it
            // posted by passing the same object to RemoveCallbacks.
            ImpressionRunnable = new Runnable(() => {
                if (Item != null && RecommendationsService != null)
                {
                    Console.WriteLine($"Recommendations, impression for {Item.Title}");
                    RecommendationsService.NotifyItemImpression(Item);
                }
            });
        }

        public void CustomClickCommandExecute()
        {
            if (Item != null && RecommendationsService != null)
            {
                // The content intent is sent first and the launch reported after; the report then
                // runs on a background task inside the service.
                Item.ContentIntent.Send();
                RecommendationsService.NotifyItemLaunched(Item);
            }
        }

    }
}
