// stubs/AndroidHost: the box's recommendations service (TvRecommendationsService), offered to the
// app from its start, and the command by which one of the box's apps posts a recommendation.
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Com.Google.Android.Tvrecommendations;

namespace AndroidHost
{
    public sealed partial class Host
    {
        TvRecommendationsService _recommendations;

        void StartRecommendations()
        {
            _recommendations = new TvRecommendationsService();
            Process.OfferService(RecommendationsClient.ServiceAction, _recommendations);
        }

        /// <summary>
        /// recommend &lt;package&gt; &lt;title&gt;: that installed app posts a recommendation (the same
        /// title again replaces it), with a 16:9 image, the app's badge and an intent that opens the app.
        /// </summary>
        void Recommend(string argument)
        {
            var parts = argument.Split(new[] { ' ' }, 2);
            if (parts.Length < 2 || _recommendations == null)
            {
                throw new CommandException("recommend <package> <title> (on a TV box)");
            }

            var package = parts[0];
            if (!Process.PackageManager.GetInstalledPackages(0).Any(p => p.PackageName == package))
            {
                throw new CommandException("no package \"" + package + "\" is installed");
            }

            var label = Process.PackageManager.GetApplicationLabel(Process.PackageManager.GetApplicationInfo(package, 0));
            var open = Process.PackageManager.GetLaunchIntentForPackage(package) ?? new Intent(Intent.ActionMain).SetPackage(package);
            _recommendations.Post(new TvRecommendation
            {
                Key = package + "/" + parts[1],
                Group = package,
                PackageName = package,
                Title = parts[1],
                SourceName = label,
                SortKey = parts[1],
                Score = 1,
                Width = 640,
                Height = 360,
                ContentImage = Bitmap.CreateBitmap(640, 360, Bitmap.Config.Argb8888),
                // The stand-in's package manager gives the loaded app's resources for every package.
                BadgeIcon = Process.Application.Resources.GetIdentifier("Icon", "mipmap", Process.PackageName),
                ContentIntent = PendingIntent.GetActivity(new AppContext(Process.Application, package), 0, open, PendingIntentFlags.UpdateCurrent),
            });
        }

        /// <summary>The context of another app on the box, which makes its pending intents.</summary>
        sealed class AppContext : ContextWrapper
        {
            readonly string _package;

            public AppContext(Context @base, string package) : base(@base)
            {
                _package = package;
            }

            public override string PackageName => _package;
        }
    }
}
