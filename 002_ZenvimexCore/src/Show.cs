using System;
using System.Globalization;
using System.Xml.Linq;
using MvvmCross.Platform.Converters;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Show provides results for ShowDetails requests, however table displays relate to the asset for a given state;
    /// One action for me, multiple actions for all
    /// </summary>
    public class Show : IMvxValueConverter<XElement, Show>
    {
        /// <summary>
        /// Distinct from an asset's Id; PromotionCatalogViewModel matches it against
        /// AssetBase.ShowId.
        /// </summary>
        public string Id { get; set; }   //To distinguish between normal asset id and associated show id if watchlisted
        public bool OnWatchlist { get; set; }

        public AssetBase ToShowAsset()
        {
            return new AssetBase
            {
                ShowId = Id, //This is the normal case - this assetbase is used to fetch show details
                ContentType = ContentItemType.TV_SERIES
            };
        }

        #region IMvxValueConverter<XElement, Show>

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            XElement xshow;
            if ((xshow = value as XElement) != null)
            {
                return Convert(xshow, targetType, parameter, culture);
            }
            return null;
        }

        /// <summary>
        /// Fills this instance in place. A missing onWatchlist attribute reads as false.
        /// </summary>
        public Show Convert(XElement value, Type targetType, object parameter, CultureInfo culture)
        {
            Id = value.Attribute("id").ValueOrDefault(null);
            OnWatchlist = value.Attribute("onWatchlist").ValueOrDefault(false);
            return this;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
