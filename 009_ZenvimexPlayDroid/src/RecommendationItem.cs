/*
 * An immutable record of one recommendation, built by ToRecommendationItem. It holds the intent to
 * launch, the group and key used when reporting to or dismissing at the recommendations service,
 * and the display strings. It also holds the scaled card image, the badge icon, the card width in
 * pixels, and the sort key and score. Every property is set only in the constructor.
 */
using Android.App;
using Android.Graphics.Drawables;

namespace Zenvimex.Play.Droid
{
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
        /// <summary>
        /// Holds the installed app's label when one is found, otherwise the recommendation's source
        /// name; it is shown as the card's third line.
        /// </summary>
        public string Source { get; private set; }

        public string SortKey { get; private set; }
        /// <summary>
        /// GetRecommendations orders items by this value, highest first.
        /// </summary>
        public double Score { get; private set; }
        public RecommendationItem(PendingIntent pendingIntent, string group, bool autoDismiss, string key, string title, string subTitle, Drawable image, Drawable icon, int width, string source, string sortKey, double score)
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
