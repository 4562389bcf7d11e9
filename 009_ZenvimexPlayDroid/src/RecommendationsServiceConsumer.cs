/*
 * Declares the callback a consumer implements to receive the bound service, which the bridge uses
 * to get it. It also converts a TvRecommendation into a RecommendationItem sized for a carousel
 * card. The card height is fixed by a dimension resource. The width follows the image's aspect
 * ratio, clamped between the medium and large card widths, and the image is scaled to exactly that
 * size. The badge icon and app label are looked up through the package manager, and a missing
 * package leaves the icon null and keeps the source name.
 */
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Com.Google.Android.Tvrecommendations;

using System;

namespace Zenvimex.Play.Droid
{
    public interface IRecommendationsServiceConsumer
    {
        void SetRecommendationsService(RecommendationsService service);
    }

    public static class RecommendationExtensions
    {
        public static RecommendationItem ToRecommendationItem(this TvRecommendation tvRecommendation, Bitmap overrideImage)
        {
            var resources = Android.App.Application.Context.Resources;

            // Size source: an override bitmap wins. If the recommendation reports no positive
            // height, the content image's own size is used instead.
            int imageWidth = tvRecommendation.Width;
            int imageHeight = tvRecommendation.Height;
            if (overrideImage != null)
            {
                imageWidth = overrideImage.Width;
                imageHeight = overrideImage.Height;
            }
            else if (imageHeight <= 0 && tvRecommendation.ContentImage != null)
            {
                imageWidth = tvRecommendation.ContentImage.Width;
                imageHeight = tvRecommendation.ContentImage.Height;
            }

            var cardHeight = resources.GetDimensionPixelSize(Resource.Dimension.carousel_catalog_item_height);
            // The division is integer, so Floor has no effect. For example, a 1280x720 image with
            // a 300 px card height gives 1280 * 300 / 720 = 533.
            int cardWidth = (int)Math.Floor((double)(imageWidth * cardHeight / imageHeight));
            cardWidth = Math.Min(cardWidth, resources.GetDimensionPixelSize(Resource.Dimension.carousel_catalog_item_largeWidth));
            // The width is capped at the large width first and then raised to the medium width, so
            // the medium width wins if it is the bigger one.
            cardWidth = Math.Max(cardWidth, resources.GetDimensionPixelSize(Resource.Dimension.carousel_catalog_item_mediumWidth));

            Bitmap bmp = overrideImage != null ? overrideImage : tvRecommendation.ContentImage;
            // The bitmap is scaled to the clamped card size, so after clamping its aspect ratio
            // can differ from the source.
            var image = new BitmapDrawable(resources, Bitmap.CreateScaledBitmap(bmp, cardWidth, cardHeight, true));
            Drawable icon = null;
            try
            {
                // The badge icon is read from the recommending app's own resources.
                icon = Android.App.Application.Context.PackageManager.GetResourcesForApplication(tvRecommendation.PackageName).GetDrawable(tvRecommendation.BadgeIcon, null);
            }
            catch (PackageManager.NameNotFoundException)
            {
            }

            var subtitle = tvRecommendation.SourceName;
            ApplicationInfo applicationInfo = null;
            try
            {
                applicationInfo = Android.App.Application.Context.PackageManager.GetApplicationInfo(tvRecommendation.PackageName, 0);
            }
            catch (PackageManager.NameNotFoundException)
            {
            }
            // The installed app's label is preferred over the recommendation's source name; an
            // uninstalled package keeps the source name.
            if (applicationInfo != null)
            {
                subtitle = Android.App.Application.Context.PackageManager.GetApplicationLabel(applicationInfo);
            }

            // The recommendation's Text becomes SubTitle, and the resolved label or source name
            // becomes Source.
            return new RecommendationItem(tvRecommendation.ContentIntent, tvRecommendation.Group, tvRecommendation.IsAutoDismiss, tvRecommendation.Key, 
                                          tvRecommendation.Title, tvRecommendation.Text,
                                          image, icon, 
                                          cardWidth, subtitle, tvRecommendation.SortKey, tvRecommendation.Score);
        }
    }
}
