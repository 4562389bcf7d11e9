/*
 * Represents a promotional carousel entry read from an XML element and converts it into a plain
 * AssetBase. Convert fills and returns this same instance. It reads attributes, then images
 * through ParseAssetImages, then optional child elements: assetItem becomes Asset, playback
 * becomes PlaybackConfig and show becomes Show. ToAssetBase copies fields into a new PROMO asset,
 * taking the asset number and program ID from the playback config when it has a player config.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using MvvmCross.Platform.Converters;
using Newtonsoft.Json.Linq;
using Phoenix.Core;

namespace Zenvimex.Core
{
    public class PromoItem : AssetBase, IPhxAsset, IMvxValueConverter<XElement, PromoItem>, IImageAsset
    {
        public string Id { get; set; }
        public bool Selected { get; set; }
        public PhxContentItemType ContentType { get; set; }
        public string Title { get; set; }
        public ImageInfo Image { get; set; }
        public ImageInfo PortraitImage { get; set; }
        public ImageInfo LandscapeImage { get; set; }
        public ImageInfo WidescreenImage { get; set; }
        public ImageInfo DefaultImage { get; set; }
        public string Line1 { get; private set; }
        public string Line2 { get; private set; }
        public string Line3 { get; private set; }
        public string Line4 { get; private set; }
        public ClassificationCategory Rating { get; set; }
        public string AssetId { get; set; }
        public string ChannelCode { get; set; }
        public int Duration { get; set; }

        public IPhxAsset Asset { get; private set; }

        public PlaybackConfigResponse PlaybackConfig { get; private set; }
        public Show Show { get; private set; }

        public PromoItem()
        {
            // ContentType is PROMO, not MOVIE, so ParseAssetImages picks the landscape image for
            // the context Image.
            ContentType = PhxContentItemType.PROMO;
        }

        public AssetBase ToAssetBase()
        {
            // These values are used when no playback config or player config was parsed.
            string onNumber = "UNKNOWN";
            string programId = null;
            if (PlaybackConfig != null
                && PlaybackConfig.PlayerConfig != null)
            {
                onNumber = PlaybackConfig.PlayerConfig.ZenvimexAssetID;
                programId = PlaybackConfig.PlayerConfig.ProgramId;
            }

            // Only image fields, IDs, channel code and duration are copied. The text lines, rating
            // and nested Asset are not carried over.
            AssetBase asset = new AssetBase
            {
                Id = this.Id,
                Title = this.Title,
                Image = this.Image,
                LandscapeImage = this.LandscapeImage,
                PortraitImage = this.PortraitImage,
                WidescreenImage = this.WidescreenImage,
                ChannelCode = this.ChannelCode,
                ContentType = ContentItemType.PROMO,
                ONNumber = onNumber,
                ProgramId = programId,
                Duration = this.Duration
            };

            // ShowId is set only when a show child element was parsed.
            if (Show != null)
            {
                asset.ShowId = Show.Id;
            }
            return asset;
        }

        /// <summary>
        /// Any value that is not an XElement yields null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            XElement xpromo;
            if ((xpromo = value as XElement) != null)
            {
                return Convert(xpromo, targetType, parameter, culture);
            }
            return null;
        }

        /// <summary>
        /// Missing string attributes become null, a missing duration becomes 0, and the rating is
        /// built from an empty string when absent.
        /// </summary>
        public PromoItem Convert(XElement value, Type targetType, object parameter, CultureInfo culture)
        {
            this.Id = value.Attribute("id").ValueOrDefault(null);
            this.Line1 = value.Attribute("line1").ValueOrDefault(null);
            this.Line2 = value.Attribute("line2").ValueOrDefault(null);
            this.Line3 = value.Attribute("line3").ValueOrDefault(null);
            this.Line4 = value.Attribute("line4").ValueOrDefault(null);
            this.AssetId = value.Attribute("assetId").ValueOrDefault(null);
            this.ChannelCode = value.Attribute("channelCode").ValueOrDefault(null);
            this.Title = value.Attribute("title").ValueOrDefault(null);
            this.Duration = value.Attribute("duration").ValueOrDefault(0);
            this.Rating = value.Attribute("rating").ValueOrDefault("").ToClassificationCategory();

            // PromoItem implements IPhxAsset, so the content-type cast inside ParseAssetImages
            // succeeds.
            this.ParseAssetImages(value);

            var assetItem = value.Element("assetItem");

            if (assetItem != null)
            {
                Asset = new AssetBase().Convert(assetItem, typeof(AssetBase), null, null);
            }

            // Any exception while parsing playback is swallowed. PlaybackConfig then keeps its
            // earlier value, null on a fresh item, and ToAssetBase falls back to "UNKNOWN".
            try
            {
                var xplayback = value.Element("playback");
                if (xplayback != null)
                {
                    this.PlaybackConfig = new PlaybackConfigResponse().Convert(xplayback, typeof(PlaybackConfigResponse), null, null);
                }
            }
            catch (Exception)
            {
            }

            var xshow = value.Element("show");
            if (xshow != null)
            {
                this.Show = new Show().Convert(xshow, typeof(Show), null, null);
            }

            return this;
        }

        /// <summary>
        /// Conversion is one-way. Converting back always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
