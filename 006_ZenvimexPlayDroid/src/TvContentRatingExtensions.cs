/*
 * Maps an Android TV content rating's main rating string onto the app's classification categories
 * for Australian TV ratings. AU_TV_P, AU_TV_C and AU_TV_G share category C, and any unrecognized
 * rating falls back to R.
 */
using Android.Media.TV;
using Phoenix.Core;

namespace Zenvimex.Play.Droid
{
    public static class TvContentRatingExtensions
    {
        public static ClassificationCategory ToClassificationCategory(this TvContentRating rating)
        {
            switch (rating.MainRating)
            {
                case "AU_TV_P":
                case "AU_TV_C":
                case "AU_TV_G":
                    return ClassificationCategory.C;

                case "AU_TV_PG":
                    return ClassificationCategory.P;

                case "AU_TV_M":
                    return ClassificationCategory.M;

                case "AU_TV_MA":
                    return ClassificationCategory.MA;

                case "AU_TV_AV": 
                    return ClassificationCategory.AV;

                case "AU_TV_R":
                    return ClassificationCategory.R;

                // Unknown ratings fall back to the same category as AU_TV_R.
                default:
                    return ClassificationCategory.R;
            }
        }
    }
}
