/*
 * Builds a fixed table of seven content ratings keyed by their API string, each with a numeric
 * rank, display text, a presentability flag and a local image, and stores it in state inherited
 * from the base rating service. The constructor runs after the base constructor and fills the
 * table. It then sets the default, unset and prohibitive values. Last, it sorts the entries by
 * rank and links each one to its lower and higher neighbour through Previous and Next.
 */
using System.Linq;

namespace Zenvimex.Core;

/// <summary>
/// Extends the base service only through its constructor; the ranks used below are -1, 0, 10, 20,
/// 30, 40 and 50.
/// </summary>
public class ZenvimexContentRatingService : Phoenix.Core.PhxContentRatingService
{
    private const string DefaultRatings = "{\"region\": {\n" +
                                          "                                                \"defaultRegion\": \"au\",\n" +
                                          "                                                \"parental\": {\n" +
                                          "                                                    \"au\": {\n" +
                                          "                                                        \"defaultRatingOnPinSet\": \"MA\",\n" +
                                          "                                                        \"lookup\": {\n" +
                                          "                                                            \"X\": {\n" +
                                          "                                                                \"rank\": -1\n" +
                                          "                                                            },\n" +
                                          "                                                            \"NC\": {\n" +
                                          "                                                                \"copyId\": \"region.au.parental.NC\",\n" +
                                          "                                                                \"imageTag\": \"\",\n" +
                                          "                                                                \"rank\": 0\n" +
                                          "                                                            },\n" +
                                          "                                                            \"G\": {\n" +
                                          "                                                                \"copyId\": \"region.au.parental.G\",\n" +
                                          "                                                                \"imageTag\": \"CLASSIFICATION_AU_G\",\n" +
                                          "                                                                \"rank\": 10\n" +
                                          "                                                            },\n" +
                                          "                                                            \"PG\": {\n" +
                                          "                                                                \"copyId\": \"region.au.parental.PG\",\n" +
                                          "                                                                \"imageTag\": \"CLASSIFICATION_AU_PG\",\n" +
                                          "                                                                \"rank\": 20\n" +
                                          "                                                            },\n" +
                                          "                                                            \"M\": {\n" +
                                          "                                                                \"copyId\": \"region.au.parental.M\",\n" +
                                          "                                                                \"imageTag\": \"CLASSIFICATION_AU_M\",\n" +
                                          "                                                                \"rank\": 30\n" +
                                          "                                                            },\n" +
                                          "                                                            \"MA\": {\n" +
                                          "                                                                \"copyId\": \"region.au.parental.MA\",\n" +
                                          "                                                                \"imageTag\": \"CLASSIFICATION_AU_MA15\",\n" +
                                          "                                                                \"rank\": 40\n" +
                                          "                                                            },\n" +
                                          "                                                            \"R\": {\n" +
                                          "                                                                \"copyId\": \"region.au.parental.R18\",\n" +
                                          "                                                                \"imageTag\": \"CLASSIFICATION_AU_R18\",\n" +
                                          "                                                                \"rank\": 50\n" +
                                          "                                                            }\n" +
                                          "                                                        },\n" +
                                          "                                                        \"minProhibitiveRank\": 50,\n" +
                                          "                                                        \"presentationValues\": [\n" +
                                          "                                                                    \"R\",\n" +
                                          "                                                                    \"MA\",\n" +
                                          "                                                                    \"M\",\n" +
                                          "                                                                    \"PG\",\n" +
                                          "                                                                    \"G\"\n" +
                                          "                                                        ]\n" +
                                          "                                                    }\n" +
                                          "                                                }\n" +
                                          "                                            }}";

    /// <summary>
    /// Passes its three dependencies unchanged to the base constructor, which finishes before any
    /// assignment below runs. The interpolator is also handed to each display text built here.
    /// </summary>
    public ZenvimexContentRatingService(Phoenix.Core.API.IPhxAPIService apiService, 
                                Phoenix.Core.IApplicationProperties appProperties, 
                                Phoenix.Core.IPhxStringInterpolator interpolator) 
        : base(apiService, appProperties, interpolator)
    {
        // X and NC have an empty display text, an empty image URL and Presentable false. They sit
        // in the table and in the rank chain but are marked as not for display. Their ranks, -1
        // and 0, place them below every presentable entry.
        _ratings["X"] = new Phoenix.Core.PhxContentRating { ApiValue = "X", RatingValue = -1, DisplayValue = new Phoenix.Core.PhxFormattedText("", interpolator, false), Presentable = false, Image = new Phoenix.Core.ImageInfo(){ImageUrl = "", ImageSource = new Phoenix.Core.PhxImageSource(Phoenix.Core.ContentSource.Local)} };
        _ratings["NC"] = new Phoenix.Core.PhxContentRating { ApiValue = "NC", RatingValue = 0, DisplayValue = new Phoenix.Core.PhxFormattedText("", interpolator, false), Presentable = false, Image = new Phoenix.Core.ImageInfo(){ImageUrl = "", ImageSource = new Phoenix.Core.PhxImageSource(Phoenix.Core.ContentSource.Local)} };
        _ratings["G"] = new Phoenix.Core.PhxContentRating { ApiValue = "G", RatingValue = 10, DisplayValue = new Phoenix.Core.PhxFormattedText("G", interpolator, false), Presentable = true, Image = new Phoenix.Core.ImageInfo(){ImageUrl = "local://g", ImageSource = new Phoenix.Core.PhxImageSource(Phoenix.Core.ContentSource.Local)} };
        _ratings["PG"] = new Phoenix.Core.PhxContentRating { ApiValue = "PG", RatingValue = 20, DisplayValue = new Phoenix.Core.PhxFormattedText("PG", interpolator, false), Presentable = true, Image = new Phoenix.Core.ImageInfo(){ImageUrl = "local://pg", ImageSource = new Phoenix.Core.PhxImageSource(Phoenix.Core.ContentSource.Local)} };
        _ratings["M"] = new Phoenix.Core.PhxContentRating { ApiValue = "M", RatingValue = 30, DisplayValue = new Phoenix.Core.PhxFormattedText("M", interpolator, false), Presentable = true, Image = new Phoenix.Core.ImageInfo(){ImageUrl = "local://m", ImageSource = new Phoenix.Core.PhxImageSource(Phoenix.Core.ContentSource.Local)} };
        _ratings["MA"] = new Phoenix.Core.PhxContentRating { ApiValue = "MA", RatingValue = 40, DisplayValue = new Phoenix.Core.PhxFormattedText("MA", interpolator, false), Presentable = true, Image = new Phoenix.Core.ImageInfo(){ImageUrl = "local://ma15", ImageSource = new Phoenix.Core.PhxImageSource(Phoenix.Core.ContentSource.Local)} };
        _ratings["R"] = new Phoenix.Core.PhxContentRating { ApiValue = "R", RatingValue = 50, DisplayValue = new Phoenix.Core.PhxFormattedText("R", interpolator, false), Presentable = true, Image = new Phoenix.Core.ImageInfo(){ImageUrl = "local://r18", ImageSource = new Phoenix.Core.PhxImageSource(Phoenix.Core.ContentSource.Local)} };
        
        // Every rank in the table is at most 50, so no entry's RatingValue reaches this
        // int.MaxValue threshold.
        _prohibitiveRating = int.MaxValue;
        // Refers to the same MA object stored in the table (rank 40), so it shares the Previous
        // and Next links set below, which are M and R.
        _defaultParentalRating = _ratings["MA"];

        // This is a new object, not the table's X entry. It sets only the API value and the rank
        // and leaves the other properties unset. It never gets a Previous or Next link because it
        // is not in the list sorted below.
        _unsetParentalRating = new Phoenix.Core.PhxContentRating { ApiValue = "X", RatingValue = -1 };
        
        // Orders every value in the table by ascending rank: X(-1), NC(0), G(10), PG(20), M(30),
        // MA(40), R(50). This must run after all entries are added, because an entry added later
        // would be missing from the chain. No two ranks are equal, so the order does not depend on
        // the order in which the table is enumerated.
        var ratingsList = _ratings.Select(x => x.Value).OrderBy(x => x.RatingValue).ToList();
        for (var i = 0; i < ratingsList.Count; i++)
        {
            // The cast gives access to Previous and Next on the concrete rating type. It assumes
            // each value in the table is a PhxContentRating, which holds for the seven entries
            // added above.
            var rating = (Phoenix.Core.PhxContentRating)ratingsList[i];
            // Only the first entry, X at index 0, is left without a Previous link.
            if (i > 0)
            {
                rating.Previous = ratingsList[i - 1];
            }
            // Only the last entry, R at index 6, is left without a Next link. For example, index 4
            // (M, rank 30) links back to PG and forward to MA.
            if (i < ratingsList.Count - 1)
            {
                rating.Next = ratingsList[i + 1];
            }
        }
    }
}
