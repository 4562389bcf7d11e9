/*
 * Turns a TV recommendation into an immutable card model, sizing the card image to a fixed row
 * height while keeping its aspect ratio within resource-defined width bounds. An optional override
 * bitmap replaces both the image and the dimensions used for sizing. The badge icon and source
 * label come from the recommending app's package, falling back to no icon and the recommendation's
 * own source name when that package is not installed.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Com.Google.Android.Tvrecommendations;
using System;

namespace Zenvimex.Play.Droid
{
    public static class RecommendationExtensions
    {
        public static RecommendationItem ToRecommendationItem(this TvRecommendation tvRecommendation, Bitmap overrideImage)
        {
            var resources = Application.Context.Resources;

            int width = tvRecommendation.Width;
            int height = tvRecommendation.Height;

            // With an override, its dimensions drive the aspect ratio so the scaled bitmap is not
            // distorted.
            if (overrideImage != null)
            {
                width = overrideImage.Width;
                height = overrideImage.Height;
            }

            int cardHeight = resources.GetDimensionPixelSize(Resource.Dimension.lb_card_image_row_image_height);

            // Integer arithmetic truncates: 1280x720 with card height 176 gives 225280 / 720 =
            // 312. A height of zero throws DivideByZeroException.
            int cardWidth = (int)(Math.Floor ((double)(width * cardHeight / height)));
            cardWidth = Math.Min(cardWidth, resources.GetDimensionPixelSize(Resource.Dimension.lb_card_image_row_image_max_width));
            // The maximum clamp runs first, so if the minimum exceeds the maximum the minimum
            // wins.
            cardWidth = Math.Max(cardWidth, resources.GetDimensionPixelSize(Resource.Dimension.lb_card_image_row_image_min_width));

            var image = overrideImage ?? tvRecommendation.ContentImage;

            // The bitmap is scaled to exactly the card size with filtering, so the stored drawable
            // matches Width.
            Drawable drawable = new BitmapDrawable(resources, Bitmap.CreateScaledBitmap(
                    image,
                    cardWidth,
                    cardHeight,
                    true));

            // Stays null when the package is not installed; the item then has no badge.
            Drawable icon = null;
            try {
                icon = Application.Context.PackageManager.GetResourcesForApplication(tvRecommendation.PackageName).GetDrawable(tvRecommendation.BadgeIcon, null);
            } catch (PackageManager.NameNotFoundException) {
            }

            string source = tvRecommendation.SourceName;

            // When found, the installed app's label replaces the recommendation's own source name.
            // An uninstalled package throws rather than returning null, which keeps the source name.
            ApplicationInfo ai = null;
            try {
                ai = Application.Context.PackageManager.GetApplicationInfo (tvRecommendation.PackageName, 0);
            } catch (PackageManager.NameNotFoundException) {
            }
            if (ai != null) {
                source = Application.Context.PackageManager.GetApplicationLabel (ai);
            }

            // SubTitle takes the recommendation's Text, and Width carries the clamped card width
            // rather than the source image width.
            return new RecommendationItem(tvRecommendation.ContentIntent, tvRecommendation.Group, tvRecommendation.IsAutoDismiss, tvRecommendation.Key, tvRecommendation.Title, tvRecommendation.Text, drawable, icon, cardWidth, source, tvRecommendation.SortKey, tvRecommendation.Score);
        }
    }

    /// <summary>
    /// Read-only snapshot of one recommendation card; every property is set once in the
    /// constructor.
    /// </summary>
    public class RecommendationItem
    {
        public PendingIntent ContentIntent { get; private set; }
        public string Group { get; private set; }
        public bool AutoDismiss { get; private set; }
        public string Key { get; private set; }
        public string Title { get; private set; }
        public string SubTitle { get; private set; }
        public Drawable Image { get; private set; }
        public Drawable Icon { get; private set; }
        public int Width { get; private set; }
        public string Source { get; private set; }
        public string SortKey { get; private set; }
        public double Score { get; private set; }

        public RecommendationItem(PendingIntent pendingIntent, string group, bool autoDismiss, string key,
                                  string title, string subTitle, Drawable image, Drawable icon, int width,
                                  string source, string sortKey, double score)
        {
            ContentIntent = pendingIntent;
            Group = group;
            AutoDismiss = autoDismiss;
            Key = key;
            Title = title;
            SubTitle = subTitle;
            Image = image;
            Icon = icon;
            Width = width;
            Source = source;
            SortKey = sortKey;
            Score = score;
        }
    }
}
