using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using MvvmCross.Platform.Converters;
using Newtonsoft.Json.Linq;
using Phoenix.Core;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    /// <summary>
    /// The content model of every asset: movies, shows, seasons, episodes, live events, channel
    /// programmes, apps and promos. Built from the headend's "assetItem" XML, from content discovery
    /// JSON hits or from a guide (EPG) item through Convert, and written back to XML or JSON for
    /// storage and casting. A show holds its seasons, and a season its episodes, in ChildAssets.
    /// Also compares assets by Id, so a fresh instance can be passed as an equality comparer.
    /// </summary>
    public partial class AssetBase : IPhxAsset, IAsset, IImageAsset, IMvxValueConverter<XElement, AssetBase>, IEqualityComparer<AssetBase>
    {
        /// <summary>The element name of an asset, and of each asset in a bundle.</summary>
        public const string ASSET_ELEMENT_NAME = "assetItem";

        /// <summary>
        /// The element name of a nested asset (a show's season, a season's episode). It differs
        /// from "assetItem" so that a bundle's Descendants("assetItem") does not pick up children.
        /// </summary>
        public const string CHILD_ELEMENT_NAME = "childAsset";

        /// <summary>The JSON property holding the nested assets.</summary>
        public const string CHILD_ASSETS_KEY = "childAssets";

        bool? _isOnNow;
        string _badgeTextColorValue;
        string _badgeBackgroundColorValue;

        public AssetBase()
        {
            Rating = ClassificationCategory.Unknown;
            ContentProvider = ContentSource.SWITCH;
            CatalogEnabled = true;
            ChildAssets = new List<AssetBase>();
            BadgeTextColor = Color.White;
            BadgeBackgroundColor = Color.Transparent;
        }

        #region Identity

        public string Id { get; set; }
        public string ShowId { get; set; }
        public string ProgramId { get; set; }
        public string EventId { get; set; }
        public string ChannelId { get; set; }
        public string ChannelCode { get; set; }
        /// <summary>The headend's own asset number (the player's asset id), "UNKNOWN" when not known.</summary>
        public string ONNumber { get; set; }
        public ContentItemType ContentType { get; set; }

        /// <summary>The platform's coarser kind of the asset: movie, series, episode or promo.</summary>
        PhxContentItemType IPhxAsset.ContentType
        {
            get
            {
                switch (ContentType)
                {
                    case ContentItemType.MOVIE:
                        return PhxContentItemType.MOVIE;
                    case ContentItemType.TV:
                    case ContentItemType.TV_SERIES:
                    case ContentItemType.TV_SHOW:
                        return PhxContentItemType.SERIES;
                    case ContentItemType.TV_EPISODE:
                        return PhxContentItemType.EPISODE;
                    case ContentItemType.PROMO:
                        return PhxContentItemType.PROMO;
                    default:
                        return PhxContentItemType.DEFAULT;
                }
            }
        }
        /// <summary>Where the asset came from: the headend (SWITCH) or content discovery.</summary>
        public ContentSource ContentProvider { get; set; }
        /// <summary>The content discovery query that found this asset, reported back on play.</summary>
        public string SearchQueryID { get; set; }
        /// <summary>The headend site the asset belongs to, and its pseudo event id, for analytics.</summary>
        public string SiteId { get; set; }
        public string PseudoEventId { get; set; }
        /// <summary>The genres reported to analytics.</summary>
        public string ReportingGenre { get; set; }
        public string ReportingSubGenre { get; set; }

        #endregion

        #region Descriptive data

        public string Title { get; set; }
        public string EpisodeTitle { get; set; }
        /// <summary>The description of the title (its "synopsis").</summary>
        public string Synopsis { get; set; }
        public int SeasonNumber { get; set; }
        public int EpisodeNumber { get; set; }
        public int Year { get; set; }
        public ClassificationCategory Rating { get; set; }
        /// <summary>Running time in seconds.</summary>
        public int Duration { get; set; }
        /// <summary>Start of a live event or programme, in UTC.</summary>
        public DateTime StartsAt { get; set; }
        /// <summary>End of a live event or programme, in UTC.</summary>
        public DateTime EndsAt { get; set; }
        /// <summary>A placeholder programme, shown while a channel's guide is not known.</summary>
        public bool Default { get; set; }
        /// <summary>When the asset stops being available, in UTC.</summary>
        public DateTime ExpiresAt { get; set; }
        public bool isLiveEvent { get; set; }

        /// <summary>
        /// True while now lies between StartsAt and EndsAt, unless a value was set explicitly.
        /// </summary>
        public bool isOnNow
        {
            get
            {
                if (_isOnNow.HasValue)
                {
                    return _isOnNow.Value;
                }
                var now = DateTime.UtcNow;
                return StartsAt != default(DateTime) && EndsAt != default(DateTime)
                    && now >= StartsAt.ToUniversalTime() && now < EndsAt.ToUniversalTime();
            }
            set { _isOnNow = value; }
        }

        #endregion

        #region Images

        public ImageInfo Image { get; set; }
        public ImageInfo PortraitImage { get; set; }
        public ImageInfo LandscapeImage { get; set; }
        public ImageInfo WidescreenImage { get; set; }
        public ImageInfo DefaultImage { get; set; }

        #endregion

        #region Entitlement and user state

        public AssetFreeState FreeAssetState { get; set; }
        /// <summary>An entitlement code that also grants the asset when its channel is not entitled.</summary>
        public string AlternateEntitlement { get; set; }
        /// <summary>Whether the asset may be kept in user catalogs (continue watching, watchlist).</summary>
        public bool CatalogEnabled { get; set; }
        /// <summary>Watched fraction, 0 to 1.</summary>
        public double Completion { get; set; }
        public DateTime LastUpdate { get; set; }
        public bool Selected { get; set; }

        #endregion

        #region Tile presentation

        public string BadgeText { get; set; }
        public Color BadgeTextColor { get; set; }
        public Color BadgeBackgroundColor { get; set; }
        /// <summary>Route or URI that a "see all" tile opens.</summary>
        public string CustomAction { get; set; }
        /// <summary>Route that a tap on the tile follows instead of the default navigation.</summary>
        public string OnClickData { get; set; }
        /// <summary>Position in a list of embedded apps; a negative order hides the app.</summary>
        public int Order { get; set; }
        /// <summary>An embedded app that is always shown, whether or not it is installed.</summary>
        public bool Permanent { get; set; }

        #endregion

        /// <summary>Seasons of a show, episodes of a season.</summary>
        public List<AssetBase> ChildAssets { get; set; }

        #region Asset tree

        /// <summary>
        /// The leaves of the asset tree in order, depth first: for a show, its episodes season by
        /// season. An asset without children yields itself.
        /// </summary>
        public IEnumerable<AssetBase> FlattenToListOfAssets()
        {
            if (ChildAssets == null || ChildAssets.Count == 0)
            {
                yield return this;
                yield break;
            }

            foreach (var child in ChildAssets)
            {
                if (child == null)
                {
                    continue;
                }
                foreach (var leaf in child.FlattenToListOfAssets())
                {
                    yield return leaf;
                }
            }
        }

        /// <summary>
        /// The first asset of the tree below this one (seasons included) whose Id or ProgramId is
        /// the given id; null when there is none.
        /// </summary>
        public AssetBase FindChildAssetWithIdOrProgramId(string id)
        {
            if (string.IsNullOrEmpty(id) || ChildAssets == null)
            {
                return null;
            }

            foreach (var child in ChildAssets)
            {
                if (child == null)
                {
                    continue;
                }
                if (child.Id == id || child.ProgramId == id)
                {
                    return child;
                }
                var found = child.FindChildAssetWithIdOrProgramId(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        #endregion

        /// <summary>True for the "see all" tiles that close a rail.</summary>
        public bool IsShowAll()
        {
            return ContentType == ContentItemType.TV_SHOWALL
                || ContentType == ContentItemType.MOVIE_SHOWALL
                || ContentType == ContentItemType.USER_CATALOG_SHOWALL;
        }

        /// <summary>
        /// "S2 E5" with both numbers, "E5" with an episode number only, otherwise "".
        /// </summary>
        public string SeasonEpisodeMeta()
        {
            if (SeasonNumber > 0 && EpisodeNumber > 0)
            {
                return "S" + SeasonNumber + " E" + EpisodeNumber;
            }
            if (EpisodeNumber > 0)
            {
                return "E" + EpisodeNumber;
            }
            return "";
        }

        /// <summary>
        /// Whether the asset suits the account's kids age preference: junior viewers get G rated
        /// content only, big kids G and PG; ALL and no preference keep everything.
        /// </summary>
        public bool VerifyAgePreferenceForAsset(IZenvimexAuthenticationSession authSession)
        {
            if (authSession == null || !authSession.IsAgePreferenceSet)
            {
                return true;
            }

            switch (authSession.AgePreferenceCategory)
            {
                case AgePreferenceCategory.JUNIOR:
                    return Rating == ClassificationCategory.G;
                case AgePreferenceCategory.BIG_KID:
                    return Rating == ClassificationCategory.G || Rating == ClassificationCategory.PG;
                default:
                    return true;
            }
        }

        #region IEqualityComparer<AssetBase>

        /// <summary>Two assets are equal when they have the same Id.</summary>
        public bool Equals(AssetBase x, AssetBase y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            return string.Equals(x.Id, y.Id, StringComparison.Ordinal);
        }

        public int GetHashCode(AssetBase obj)
        {
            return obj == null || obj.Id == null ? 0 : obj.Id.GetHashCode();
        }

        #endregion

        #region IMvxValueConverter

        /// <summary>
        /// From an XElement, a JSON object (or its text) or a guide item, fills this instance and
        /// returns it. From an AssetBase, returns its JObject when targetType is a JSON type and its
        /// XElement otherwise. Anything else gives null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is AssetBase asset)
            {
                return Serialize(asset, targetType);
            }
            if (value is XElement xasset)
            {
                return Convert(xasset, targetType, parameter, culture);
            }
            if (value is XDocument xdoc)
            {
                return xdoc.Root != null ? Convert(xdoc.Root, targetType, parameter, culture) : null;
            }
            if (value is JObject jasset)
            {
                return Convert(jasset, targetType, parameter, culture);
            }
            if (value is EPGItem epgItem)
            {
                return Convert(epgItem, targetType, parameter, culture);
            }

            var text = value is JValue jvalue ? jvalue.Value<string>() : value as string;
            if (!string.IsNullOrWhiteSpace(text))
            {
                text = text.Trim();
                return text.StartsWith("{", StringComparison.Ordinal)
                    ? Convert(JObject.Parse(text), targetType, parameter, culture)
                    : Convert(XElement.Parse(text), targetType, parameter, culture);
            }
            return null;
        }

        /// <summary>Fills this instance from the attributes of an asset element.</summary>
        public AssetBase Convert(XElement value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            Read(name => value.Attribute(name)?.Value);

            ChildAssets = value.Elements(CHILD_ELEMENT_NAME)
                .Select(child => new AssetBase().Convert(child, targetType, parameter, culture))
                .ToList();

            this.ParseAssetImages(value);
            return this;
        }

        /// <summary>Fills this instance from a JSON object with the same keys as the XML attributes.</summary>
        public AssetBase Convert(JObject value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            Read(name =>
            {
                var token = value[name];
                if (token == null || token.Type == JTokenType.Null)
                {
                    return null;
                }
                if (token.Type == JTokenType.Date)
                {
                    return token.Value<DateTime>().ToUniversalTime().ToString("o", CultureInfo.InvariantCulture);
                }
                var jvalue = token as JValue;
                return jvalue != null ? System.Convert.ToString(jvalue.Value, CultureInfo.InvariantCulture) : token.ToString();
            });

            var children = value[CHILD_ASSETS_KEY] as JArray;
            ChildAssets = children == null
                ? new List<AssetBase>()
                : children.OfType<JObject>().Select(child => new AssetBase().Convert(child, targetType, parameter, culture)).ToList();

            this.ParseAssetImages(value);
            return this;
        }

        /// <summary>
        /// Fills this instance with the programme of a guide item: a linear asset and live event
        /// whose Id is the channel's asset id, so it matches the channel tile it is shown on.
        /// </summary>
        public AssetBase Convert(EPGItem value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            Id = value.ChannelAssetId;
            ChannelId = value.ChannelId;
            ChannelCode = value.Tag;
            EventId = value.EventId;
            Title = value.EventTitle;
            Rating = value.Rating.ToClassificationCategory();
            StartsAt = value.StartTimeUTC;
            EndsAt = value.EndTimeUTC;
            Duration = Math.Max(0, (int)(value.EndTimeUTC - value.StartTimeUTC).TotalSeconds);
            Default = value.Default;
            ContentType = ContentItemType.LINEAR;
            isLiveEvent = true;
            return this;
        }

        /// <summary>Writes an asset as XML, or as JSON when targetType is a JSON type.</summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var asset = value as AssetBase;
            return asset == null ? null : Serialize(asset, targetType);
        }

        #endregion

        #region Reading and writing

        static object Serialize(AssetBase asset, Type targetType)
        {
            if (targetType != null && typeof(JToken).IsAssignableFrom(targetType))
            {
                return asset.ToJObject();
            }
            return asset.ToXElement(ASSET_ELEMENT_NAME);
        }

        /// <summary>
        /// Reads every field through the given lookup (attribute or JSON value by name, null when
        /// absent). Absent fields keep their defaults.
        /// </summary>
        void Read(Func<string, string> get)
        {
            Id = get("id");
            ShowId = get("showId");
            ProgramId = get("programId");
            EventId = get("eventId");
            ChannelId = get("channelId");
            ChannelCode = get("channelCode");
            ONNumber = get("onNumber");
            ContentType = ParseEnum(get("contentType"), ContentType);
            ContentProvider = ParseEnum(get("contentProvider"), ContentProvider);
            SearchQueryID = get("searchQueryId") ?? get("queryId");
            SiteId = get("siteId");
            PseudoEventId = get("pseudoEventId");
            ReportingGenre = get("reportingGenre");
            ReportingSubGenre = get("reportingSubGenre");

            Title = get("title");
            EpisodeTitle = get("episodeTitle");
            Synopsis = get("synopsis");
            SeasonNumber = ParseInt(get("seasonNumber"), 0);
            EpisodeNumber = ParseInt(get("episodeNumber"), 0);
            Year = ParseInt(get("year"), 0);
            var rating = get("rating");
            Rating = string.IsNullOrEmpty(rating) ? ClassificationCategory.Unknown : rating.ToClassificationCategory();
            Duration = ParseDuration(get("duration"));
            StartsAt = ParseDate(get("startsAt"));
            EndsAt = ParseDate(get("endsAt"));
            ExpiresAt = ParseDate(get("expiresAt"));
            isLiveEvent = ParseBool(get("isLiveEvent"), false);
            var onNow = get("isOnNow");
            _isOnNow = string.IsNullOrEmpty(onNow) ? (bool?)null : ParseBool(onNow, false);

            FreeAssetState = ParseEnum(get("isFreeAsset") ?? get("freeAssetState"), FreeAssetState);
            AlternateEntitlement = get("alternateEntitlement");
            CatalogEnabled = ParseBool(get("catalogEnabled"), true);
            Completion = ParseDouble(get("completion"), 0);
            LastUpdate = ParseDate(get("lastUpdate"));
            Selected = ParseBool(get("selected"), false);

            BadgeText = get("badgeText");
            _badgeTextColorValue = get("badgeTextColor");
            BadgeTextColor = ParseColor(_badgeTextColorValue, Color.White);
            _badgeBackgroundColorValue = get("badgeBackgroundColor");
            BadgeBackgroundColor = ParseColor(_badgeBackgroundColorValue, Color.Transparent);
            CustomAction = get("customAction");
            OnClickData = get("onclickdata");
            Order = ParseInt(get("order"), 0);
            Permanent = ParseBool(get("permanent"), false);
            ReadFormat(get);
        }

        /// <summary>The fields to write, by name, leaving out empty and default values.</summary>
        IEnumerable<KeyValuePair<string, string>> Fields()
        {
            var fields = new List<KeyValuePair<string, string>>();
            Action<string, string> add = (name, text) =>
            {
                if (!string.IsNullOrEmpty(text))
                {
                    fields.Add(new KeyValuePair<string, string>(name, text));
                }
            };

            add("id", Id);
            add("showId", ShowId);
            add("programId", ProgramId);
            add("eventId", EventId);
            add("channelId", ChannelId);
            add("channelCode", ChannelCode);
            add("onNumber", ONNumber);
            add("contentType", ContentType.ToString());
            add("contentProvider", ContentProvider.ToString());
            add("searchQueryId", SearchQueryID);
            add("siteId", SiteId);
            add("pseudoEventId", PseudoEventId);
            add("reportingGenre", ReportingGenre);
            add("reportingSubGenre", ReportingSubGenre);

            add("title", Title);
            add("episodeTitle", EpisodeTitle);
            add("seasonNumber", SeasonNumber != 0 ? SeasonNumber.ToString(CultureInfo.InvariantCulture) : null);
            add("episodeNumber", EpisodeNumber != 0 ? EpisodeNumber.ToString(CultureInfo.InvariantCulture) : null);
            add("year", Year != 0 ? Year.ToString(CultureInfo.InvariantCulture) : null);
            add("rating", Rating != ClassificationCategory.Unknown ? Rating.ToClassificationCategory() : null);
            add("duration", Duration != 0 ? Duration.ToString(CultureInfo.InvariantCulture) : null);
            add("startsAt", FormatDate(StartsAt));
            add("endsAt", FormatDate(EndsAt));
            add("expiresAt", FormatDate(ExpiresAt));
            add("isLiveEvent", isLiveEvent ? "true" : null);
            add("isOnNow", _isOnNow.HasValue ? (_isOnNow.Value ? "true" : "false") : null);

            add("isFreeAsset", FreeAssetState.ToString());
            add("alternateEntitlement", AlternateEntitlement);
            add("catalogEnabled", CatalogEnabled ? null : "false");
            add("completion", Completion != 0 ? Completion.ToString("R", CultureInfo.InvariantCulture) : null);
            add("lastUpdate", FormatDate(LastUpdate));
            add("selected", Selected ? "true" : null);

            add("badgeText", BadgeText);
            add("badgeTextColor", _badgeTextColorValue);
            add("badgeBackgroundColor", _badgeBackgroundColorValue);
            add("customAction", CustomAction);
            add("onclickdata", OnClickData);
            add("order", Order != 0 ? Order.ToString(CultureInfo.InvariantCulture) : null);
            add("permanent", Permanent ? "true" : null);
            AddFormat(add);

            add("image", DefaultImage?.ImageUrl);
            add("portraitImage", PortraitImage?.ImageUrl);
            add("landscapeImage", LandscapeImage?.ImageUrl);
            add("widescreenImage", WidescreenImage?.ImageUrl);
            return fields;
        }

        XElement ToXElement(string elementName)
        {
            var element = new XElement(elementName);
            foreach (var field in Fields())
            {
                element.SetAttributeValue(field.Key, field.Value);
            }
            if (ChildAssets != null)
            {
                foreach (var child in ChildAssets.Where(c => c != null))
                {
                    element.Add(child.ToXElement(CHILD_ELEMENT_NAME));
                }
            }
            return element;
        }

        JObject ToJObject()
        {
            var json = new JObject();
            foreach (var field in Fields())
            {
                json[field.Key] = field.Value;
            }
            if (ChildAssets != null && ChildAssets.Count > 0)
            {
                json[CHILD_ASSETS_KEY] = new JArray(ChildAssets.Where(c => c != null).Select(c => c.ToJObject()));
            }
            return json;
        }

        static T ParseEnum<T>(string text, T defaultValue) where T : struct
        {
            T parsed;
            return !string.IsNullOrEmpty(text) && Enum.TryParse(text.Trim(), true, out parsed) ? parsed : defaultValue;
        }

        static int ParseInt(string text, int defaultValue)
        {
            int parsed;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed) ? parsed : defaultValue;
        }

        static double ParseDouble(string text, double defaultValue)
        {
            double parsed;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ? parsed : defaultValue;
        }

        static bool ParseBool(string text, bool defaultValue)
        {
            if (string.IsNullOrEmpty(text))
            {
                return defaultValue;
            }
            bool parsed;
            if (bool.TryParse(text, out parsed))
            {
                return parsed;
            }
            return text == "1" || (text != "0" && defaultValue);
        }

        /// <summary>Seconds, or a time span such as "01:30:00".</summary>
        static int ParseDuration(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }
            double seconds;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            {
                return (int)seconds;
            }
            TimeSpan span;
            return TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out span) ? (int)span.TotalSeconds : 0;
        }

        /// <summary>Seconds since the epoch, or an ISO 8601 date; the result is in UTC.</summary>
        static DateTime ParseDate(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return default(DateTime);
            }
            long epochSeconds;
            if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out epochSeconds))
            {
                return DateTimeOffset.FromUnixTimeSeconds(epochSeconds).UtcDateTime;
            }
            DateTime parsed;
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out parsed)
                ? parsed
                : default(DateTime);
        }

        static string FormatDate(DateTime value)
        {
            return value == default(DateTime) ? null : value.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
        }

        /// <summary>"#RRGGBB" or "#AARRGGBB" (the '#' is optional).</summary>
        static Color ParseColor(string text, Color defaultValue)
        {
            if (string.IsNullOrEmpty(text))
            {
                return defaultValue;
            }
            var hex = text.Trim().TrimStart('#');
            uint argb;
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
            {
                return defaultValue;
            }
            if (hex.Length == 6)
            {
                argb |= 0xFF000000;
            }
            return Color.FromArgb((int)(argb >> 24), (int)((argb >> 16) & 0xFF), (int)((argb >> 8) & 0xFF), (int)(argb & 0xFF));
        }

        #endregion
    }
}
