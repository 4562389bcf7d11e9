/*
 * Maps an Android TV content rating's main rating string to the app's classification category,
 * covering the Australian TV rating codes.
 */
using Android.Media.TV;
using Phoenix.Core;

namespace Zenvimex.Play.Droid
{
    public static class TvContentRatingExtensions
    {
        public static ClassificationCategory ToClassificationCategory(this TvContentRating rating)
        {
            // P, C and G all map to G. Any other string, including a non-Australian rating such as
            // "US_TV_PG", maps to R, the same as AU_TV_R.
            switch (rating.MainRating)
            {
                case "AU_TV_P":
                case "AU_TV_C":
                case "AU_TV_G":
                    return ClassificationCategory.G;
                case "AU_TV_PG":
                    return ClassificationCategory.PG;
                case "AU_TV_M":
                    return ClassificationCategory.M;
                case "AU_TV_MA":
                    return ClassificationCategory.MA;
                case "AU_TV_AV":
                    return ClassificationCategory.AV;
                case "AU_TV_R":
                    return ClassificationCategory.R;
                default:
                    return ClassificationCategory.R;
            }
        }
    }
}
