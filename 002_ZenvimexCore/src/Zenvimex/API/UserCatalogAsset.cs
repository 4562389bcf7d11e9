using System;
using System.Globalization;
using System.Xml.Linq;
using MvvmCross.Platform.Converters;
using Phoenix.Core;

namespace Zenvimex.API
{
	/// <summary>
	/// User catalog asset.
	/// </summary>
    public class UserCatalogAsset : IMvxValueConverter<XElement, UserCatalogAsset>
	{
		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the show identifier.
        /// </summary>
        /// <value>The show identifier.</value>
		public string ShowId
        {
            get;
            set;
        }

		/// <summary>
		/// Gets or sets the completion.
		/// </summary>
		/// <value>The completion.</value>
		public double Completion
        {
            get;
            set;
        }

		/// <summary>
		/// Gets or sets a value indicating whether this is the current episode.
		/// </summary>
		/// <value><c>true</c> if this is the current episode; otherwise, <c>false</c>.</value>
        public Boolean CurrentEpisode
        {
            get;
            set;
        }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:Zenvimex.API.UserCatalogAsset"/> is linear.
		/// </summary>
		/// <value><c>true</c> if is linear; otherwise, <c>false</c>.</value>
        public Boolean IsLinear
        {
            get;
            set;
        }

		/// <summary>
		/// Gets or sets the name of the catalog.
		/// </summary>
		/// <value>The name of the catalog.</value>
        public string CatalogName
        {
            get;
            set;
        }

		/// <summary>
		/// Gets or sets the last update.
		/// </summary>
		/// <value>The last update.</value>
        public DateTime LastUpdate
        {
            get;
            set;
        }

		/// <summary>
		/// Converts the given value.
		/// </summary>
		/// <returns>The converted value.</returns>
		/// <param name="value">Value.</param>
		/// <param name="targetType">Target type.</param>
		/// <param name="parameter">Parameter.</param>
		/// <param name="culture">Culture.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A UserCatalogAsset input is serialised to XML. Anything else is cast to XElement, so
            // other types throw.
            if (value.GetType() == typeof(UserCatalogAsset))
            {
                return ConvertBack((UserCatalogAsset)value, targetType, parameter, culture);
            }

            return Convert((XElement)value, targetType, parameter, culture);
        }

		/// <summary>
		/// Converts back.
		/// </summary>
		/// <returns>The back.</returns>
		/// <param name="value">Value.</param>
		/// <param name="targetType">Target type.</param>
		/// <param name="parameter">Parameter.</param>
		/// <param name="culture">Culture.</param>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertBack((UserCatalogAsset)value, targetType, parameter, culture);
        }

		/// <summary>
		/// Convert the specified value, targetType, parameter and culture.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="targetType">Target type.</param>
		/// <param name="parameter">Parameter.</param>
		/// <param name="culture">Culture.</param>
        public UserCatalogAsset Convert(XElement value, Type targetType, object parameter, CultureInfo culture)
        {
            // This fills and returns this same instance instead of a new object. Missing
            // attributes fall back to defaults: empty values, 0 completion, false, or
            // DateTime.MinValue.
            Id = value.Attribute("assetId").ValueOrDefault();
            ShowId = value.Attribute("showId").ValueOrDefault();
            // The stored completion format is mapped into the app's 0..1 scale; ConvertBack
            // reverses this with ToZenvimexAPICompletion.
            Completion = (value.Attribute("completion").ValueOrDefault(0.00)).ToProgressCompletion();
            CurrentEpisode = value.Attribute("currentEpisode").ValueOrDefault(false);
            LastUpdate = value.Attribute("lastUpdate").ValueOrDefault(default(DateTime));

            return this;
        }

		/// <summary>
		/// Convert the specified value, targetType, parameter and culture.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="targetType">Target type.</param>
		/// <param name="parameter">Parameter.</param>
		/// <param name="culture">Culture.</param>
        public XElement ConvertBack(UserCatalogAsset value, Type targetType, object parameter, CultureInfo culture)
        {
            var element = new XElement("item");
            element.SetAttributeValue("assetId", value.Id);
            // showId is left out when empty, which mirrors the null default when the item is read
            // back.
            if (!string.IsNullOrEmpty(value.ShowId))
                element.SetAttributeValue("showId", value.ShowId);
            element.SetAttributeValue("completion", value.Completion.ToZenvimexAPICompletion());
            element.SetAttributeValue("currentEpisode", value.CurrentEpisode);
            // The default DateTime marks "never updated", so lastUpdate is written only when it
            // has been set.
            if (value.LastUpdate != new DateTime())
            {
                element.SetAttributeValue("lastUpdate", value.LastUpdate);
            }

            return element;
        }
    }
}
