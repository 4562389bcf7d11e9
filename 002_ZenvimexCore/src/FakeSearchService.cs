/*
 * Simulates a search backend with canned data and artificial delays instead of network calls.
 * TriggerSearchAsync returns a fixed id after two seconds. GetCompleteSearchDataFromIdAsync turns
 * any non-empty id into a freshly randomised set of assets, split into live TV and on-demand
 * groups with staggered start dates. GenerateRandomAssets builds those assets by picking a random
 * carousel type and then deriving tile size, content type, ids and image URLs from it, drawing
 * enum values through RandomEnumValue. PerformAutoSuggestAsync filters a fixed list of strings by
 * substring, and the asset counter lives on the instance, so titles keep counting up across calls.
 */
using Cirrious.MvvmCross.ViewModels;
using Phoenix.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Zenvimex.Core
{
    public class FakeSearchService : MvxNotifyPropertyChanged, IZenvimexSearchService
    {
        #region Search History
        /// <summary>
        /// Fixed pool for auto-suggest: 26 strings, each extending the next shorter one, stored
        /// longest first, so a query's matches come back in descending length.
        /// </summary>
        private string[] _fakeSearchDBText = {
                                               "abcdefghijklmnopqrstuvwxyz1234567890",
                                               "abcdefghijklmnopqrstuvwxyz123456789",
                                               "abcdefghijklmnopqrstuvwxyz12345678",
                                               "abcdefghijklmnopqrstuvwxyz12345",
                                               "abcdefghijklmnopqrstuvwxyz1234",
                                               "abcdefghijklmnopqrstuvwxyz123",
                                               "abcdefghijklmnopqrstuvwxyz12",
                                               "abcdefghijklmnopqrstuvwxyz1",
                                               "abcdefghijklmnopqrstuvwxyz",
                                               "abcdefghijklmnopqrstuvwxy",
                                               "abcdefghijklmnopqrstuvwx",
                                               "abcdefghijklmnopqrstuvw",
                                               "abcdefghijklmnopqrstuv",
                                               "abcdefghijklmnopqrstu",
                                               "abcdefghijklmnopqrst",
                                               "abcdefghijklmnopqrs",
                                               "abcdefghijklmnopqr",
                                               "abcdefghijklmnopq",
                                               "abcdefghijklmnop",
                                               "abcdefghijklmno",
                                               "abcdefghijklmn",
                                               "abcdefghijklm",
                                               "abcdefghijkl",
                                               "abcdefghijk",
                                               "abcdefghij",
                                               "abcdefghi" };
        #endregion

        /// <summary>
        /// Returned by every TriggerSearchAsync call, whatever the search term.
        /// </summary>
        private const string _dummySearchId = "ABC123";

        /// <summary>
        /// Incremented before each asset is built, so the first title is "Asset 1". It is never
        /// reset, so titles and portrait/landscape URLs stay distinct across calls on the same
        /// instance.
        /// </summary>
        private long UniqueAssetId { get; set; }

        public async Task<Dictionary<SearchResultCategory, ISearchResultRecord>> GetCompleteSearchDataFromIdAsync(string resultId)
        {
            await Task.Delay(200);
            // Assets are generated before the id check, so a null or empty id still pays the delay
            // and the generation cost before null is returned.
            var allAssets = GenerateRandomAssets();
            if (string.IsNullOrEmpty(resultId))
            {
                return null;
            }

            // Every third asset moves the date forward one day, counting from the first: indexes 0
            // and 1 start today at midnight, 2 to 4 start tomorrow, and 5 to 7 the day after.
            var liveTvAssets = allAssets.Where(x => x.isOnNow).ToList();
            DateTime todays = DateTime.Now.Date;
            for (int i = 0; i < liveTvAssets.Count; ++i)
            {
                if ((i + 1) % 3 == 0)
                {
                    todays = todays.AddDays(1);
                }
               
                liveTvAssets[i].StartsAt = todays;
            }

            // On-demand assets restart from today and follow the same every-third stepping,
            // independently of the live list.
            var onDemandAssets = allAssets.Where(x => !x.isOnNow).ToList();
            todays = DateTime.Now.Date;
            for (int i = 0; i < onDemandAssets.Count; ++i)
            {
                if ((i + 1) % 3 == 0)
                {
                    todays = todays.AddDays(1);
                }
                onDemandAssets[i].StartsAt = todays;
            }

            // Both records share a placeholder term. Either asset list may be empty, since the
            // on-now split is random.
            var dummySearchTerm = new SearchTerm("fake search term");
            var searchResults = new Dictionary< SearchResultCategory ,ISearchResultRecord>();
            searchResults.Add(SearchResultCategory.LIVE_TV, new SearchResultRecord(dummySearchTerm, liveTvAssets));
            searchResults.Add(SearchResultCategory.ON_DEMAND, new SearchResultRecord(dummySearchTerm, onDemandAssets));

            return searchResults;
        }

        /// <summary>
        /// Rejection sampling: it draws uniformly from all values of the enum and returns the draw
        /// if no restriction was given or the draw is in restrictToValues; otherwise it recurses
        /// for a fresh draw. With one allowed value out of eight, about eight draws are needed on
        /// average, and each retry adds a stack frame.
        /// </summary>
        private TEnum RandomEnumValue<TEnum>(Random RandomService, params TEnum[] restrictToValues)
        {
            var types = (TEnum[])Enum.GetValues(typeof(TEnum));
            int index = RandomService.Next(0, types.Length);

            if (restrictToValues.Any(x => x.Equals(types[index])) || restrictToValues.Length == 0)
            {
                return types[index];
            }

            return RandomEnumValue(RandomService, restrictToValues);
        }

        /// <summary>
        /// Numeric ids for TV content; a random entry becomes an asset Id, and another becomes the
        /// prefix of an image stream id.
        /// </summary>
        private int[] tvshow = new int[] { 915139, 897245, 1051854, 871005, 1092906, 864890, 1031669, 997033, 997036, 997022, 997028, 997032, 997035, 997024, 997031, 1012163,
                                              1077437, 1078410, 1090371, 1091398, 1077499, 1079720, 1077441, 1089629, 1079732,
                                              1091402, 1035758, 1072029, 1077502, 1091334, 1077445, 1089634, 1079459, 1092909,
                                              1065656, 1090360, 1091384, 1077457, 1089636, 1079673, 1065662, 1078409, 1090364,
                                              1091395, 1070105, 1077498, 1079712, 1077438, 1089628, 1078462, 1079725, 1091401,
                                              1077500, 1091331, 1077442, 1089631, 1079737, 1065654, 1090359, 1091336, 1095848,
                                              1077446, 1089635, 1079476, 1065657, 1078405, 1090363, 1091392, 1034302, 1077487,
                                              1089637, 1079692, 968073, 959737, 928030, 932340, 895152, 941863, 1027831, 1031659,
                                              928976, 953242, 920507, 1024188, 1031466, 913618, 929412, 1031435, 1073634, 849092,
                                              932612, 939695, 948116, 1031668, 871307, 938602, 1119204, 967120, 1069216, 912280 };

        /// <summary>
        /// Same role as tvshow, used for movie assets and poster-sized tiles.
        /// </summary>
        private int[] movies = new int[] {
                                           1126939, 1109021, 1087642, 1087647, 1098950, 1090382, 1104652, 1089619, 1090388, 1077128, 1075496,
                                           1096528, 1075486, 1078809, 1055022, 1051786, 1113726, 965094, 1089623, 1098961, 1101333, 1109028,
                                           1112311, 1098955, 1110635, 1114551, 1114553, 1101400, 1112327, 1092075, 1084445, 1096558, 1078811,
                                           107258, 1016827, 1096539, 1018422, 1077137, 1111714, 1075348, 1083395, 1077017, 1078114, 1080585,
                                           1104697, 1087651, 1061736, 1096540, 1075494, 1058250, 1061772, 1087646, 1049839, 1051843, 1126944,
                                           1051870, 1127522, 951122, 1049836, 1024213, 1072687, 1126938, 1126941, 1069085, 1061729, 1065623,
                                           1051844, 105904, 1075492, 1051564, 1126951, 1055017, 947853, 917732, 926123, 926876, 948848,
                                           891934, 957422, 911245, 911365, 917857, 919849, 926132, 926947, 965122, 911260, 948816, 927868,
                                           917859, 907586, 926114, 1059034, 947737, 917731, 926122, 911360, 911902, 927162, 968496
                                        };

        private List<AssetBase> GenerateRandomAssets()
        {
            var RandomService = new Random();
            var assets = new List<AssetBase>();

            var carouselTypeFeed = RandomEnumValue<CarouselViewModel.CarouselType>(RandomService);
            
            // Random.Next excludes its upper bound, so this yields 1 to 49 assets. The two counts
            // below fall in 1 to length-1 and indexes are drawn below them, so each call samples
            // only a random-length prefix of each id array and never picks the last entry.
            var numAssets = RandomService.Next(1, 50);
            var moviesCount = RandomService.Next(1, movies.Count());
            var tvshowCount = RandomService.Next(1, tvshow.Count());

            // Tile size follows the carousel type; types without a case below keep TALL_POSTER.
            var tileSizeType = TileSizeType.TALL_POSTER;
            switch (carouselTypeFeed)
            {
                case CarouselViewModel.CarouselType.GENERIC:
                case CarouselViewModel.CarouselType.EDITORIAL:
                    TileSizeType[] types = new TileSizeType[] { TileSizeType.NORMAL_POSTER, TileSizeType.NORMAL_TV };
                    int index = RandomService.Next(0, types.Length);
                    tileSizeType = types[index];
                    break;
                case CarouselViewModel.CarouselType.RECENTLY_WATCHED_CHANNELS:
                    // With a single allowed value this always ends up as SMALL_PLAY_INFO, after
                    // however many retries it takes.
                    tileSizeType = RandomEnumValue(RandomService, TileSizeType.SMALL_PLAY_INFO);
                    break;
                case CarouselViewModel.CarouselType.RECENTLY_WATCHED_TV:
                    tileSizeType = RandomEnumValue(RandomService, TileSizeType.LARGE_PLAY_INFO);
                    break;
            }

            // Declared outside the loop, but every branch of the switch below reassigns it before
            // the Image line reads it.
            string streamId = "";
            for (int i = 0; i < numAssets; ++i)
            {
                // Pre-increment keeps UniqueAssetId equal to the number in this title, which the
                // portrait and landscape URLs below reuse.
                var newAsset = new AssetBase() { Title = "Asset " + ++UniqueAssetId };
                newAsset.Rating = RandomEnumValue<ClassificationCategory>(RandomService);
                switch (carouselTypeFeed)
                {
                    case CarouselViewModel.CarouselType.DISCO_SUGGESTED:
                    case CarouselViewModel.CarouselType.DISCO_TRENDING:

                        // Even indexes start as movies and odd ones as a random TV type. The coin
                        // flip below then sets the final type and ids, so this first choice
                        // survives only in any SeasonNumber or EpisodeNumber it set.
                        if (i % 2 == 0)
                        {
                            newAsset.ContentType = ContentItemType.MOVIE;
                        }
                        else
                        {
                            newAsset.ContentType = RandomEnumValue(RandomService, ContentItemType.TV_SHOW, ContentItemType.TV_SEASON, ContentItemType.TV_EPISODE);

                            if (newAsset.ContentType == ContentItemType.TV_SEASON || newAsset.ContentType == ContentItemType.TV_EPISODE)
                            {
                                // Season is 0 to 4 and episode 1 to 24, because the upper bound of
                                // Next is exclusive.
                                newAsset.SeasonNumber = RandomService.Next(0, 5);
                                if (newAsset.ContentType == ContentItemType.TV_EPISODE)
                                {
                                    newAsset.EpisodeNumber = RandomService.Next(1, 25);
                                }
                            }

                        }
                        // streamId and Id come from separate random draws, so an asset's image id
                        // usually differs from its own Id.
                        if (RandomService.NextDouble() > 0.5)
                        {//making movie
                            streamId = movies[RandomService.Next(0, moviesCount)] + ":205:STILL:IMAGE";
                            newAsset.Id = movies[RandomService.Next(0, moviesCount)].ToString();
                            newAsset.ContentType = ContentItemType.MOVIE;
                        }
                        else
                        {//making tv show
                            newAsset.ContentType = RandomEnumValue(RandomService, ContentItemType.TV_SHOW, ContentItemType.TV_SEASON, ContentItemType.TV_EPISODE);

                            if (newAsset.ContentType == ContentItemType.TV_SEASON || newAsset.ContentType == ContentItemType.TV_EPISODE)
                            {
                                newAsset.SeasonNumber = RandomService.Next(0, 5);
                                if (newAsset.ContentType == ContentItemType.TV_EPISODE)
                                {
                                    newAsset.EpisodeNumber = RandomService.Next(1, 25);
                                }
                            }

                            streamId = tvshow[RandomService.Next(0, tvshowCount)] + ":205:STILL:IMAGE";
                            newAsset.Id = tvshow[RandomService.Next(0, tvshowCount)].ToString();
                        }
                        break;
                    default:
                        // Outside the discovery carousels the content type is left unset, and the
                        // id source follows tile size: poster tiles draw movie ids, and everything
                        // else draws TV ids.
                        switch (tileSizeType)
                        {
                            case TileSizeType.TALL_POSTER:
                            case TileSizeType.NORMAL_POSTER:
                                streamId = movies[RandomService.Next(0, moviesCount)] + ":205:STILL:IMAGE";
                                newAsset.Id = movies[RandomService.Next(0, moviesCount)].ToString();
                                break;
                            case TileSizeType.NORMAL_TV:
                            case TileSizeType.SMALL_PLAY_INFO:
                            case TileSizeType.LARGE_PLAY_INFO:
                                streamId = tvshow[RandomService.Next(0, tvshowCount)] + ":205:STILL:IMAGE";
                                newAsset.Id = tvshow[RandomService.Next(0, tvshowCount)].ToString();
                                break;
                            default:
                                streamId = tvshow[RandomService.Next(0, tvshowCount)] + ":205:STILL:IMAGE";
                                newAsset.Id = tvshow[RandomService.Next(0, tvshowCount)].ToString();
                                break;
                        }
                        break;
                }

                // Portrait and landscape images are keyed by the asset counter, while the main
                // Image below uses the streamId chosen above.
                newAsset.PortraitImage = new ImageInfo { ImageSource = new ZenvimexImageSource(1), ImageUrl = UniqueAssetId + ":205:STILL:IMAGE" };
                newAsset.LandscapeImage = new ImageInfo { ImageSource = new ZenvimexImageSource(1), ImageUrl = UniqueAssetId + ":205:STILL:IMAGE" };
                switch (carouselTypeFeed)
                {
                    case CarouselViewModel.CarouselType.WATCHLIST:
                    case CarouselViewModel.CarouselType.RECENTLY_WATCHED_CHANNELS:
                    case CarouselViewModel.CarouselType.RECENTLY_WATCHED_TV:
                    case CarouselViewModel.CarouselType.DISCO_SUGGESTED:
                    case CarouselViewModel.CarouselType.DISCO_TRENDING:
                        // Next(1, 10) returns 1 to 9 and only 6 to 9 pass, so roughly 4 in 9
                        // assets are marked on now; every branch does the same.
                        newAsset.isOnNow = RandomService.Next(1, 10) > 5;
                        break;
                    case CarouselViewModel.CarouselType.GENERIC:
                    case CarouselViewModel.CarouselType.EDITORIAL:
                        newAsset.isOnNow = RandomService.Next(1, 10) > 5;
                        break;
                    default:
                        newAsset.isOnNow = RandomService.Next(1, 10) > 5;
                        break;
                }

                newAsset.Image = new ImageInfo { ImageSource = new ZenvimexImageSource(1), ImageUrl = streamId };
                assets.Add(newAsset);
            }

            return assets;
        }

        public async Task<string> TriggerSearchAsync(ISearchTerm searchTerm)
        {
            // The term is ignored; after a two-second delay the constant id comes back, which
            // GetCompleteSearchDataFromIdAsync accepts like any other non-empty id.
            await Task.Delay(2000);
            return _dummySearchId;
        }

        string _latestSearchResultId;
        public string LatestSearchResultId
        {
            get { return _latestSearchResultId; }
            // Raising PropertyChanged through MvvmCross lets bound views refresh when the id
            // changes.
            private set
            {
                _latestSearchResultId = value;
                RaisePropertyChanged(() => LatestSearchResultId);
            }
        }
        

        public async Task<IAutoSuggestResult> PerformAutoSuggestAsync(string searchText)
        {
            await Task.Delay(500);
            var matchingTerms = new List<ISearchTerm>();
            // string.Contains is an ordinal, case-sensitive match: "xyz1" returns the eight
            // entries whose digit run starts with 1, an empty string returns all 26, and a null
            // searchText throws.
            foreach (var dbTerm in _fakeSearchDBText.Where(x => x.Contains(searchText)))
            {
                matchingTerms.Add(new SearchTerm(dbTerm));
            }
            return new ZenvimexAutoSuggestResult { AutoSuggestTerms= matchingTerms, SearchText = searchText } ;
        }

      
    }
}
