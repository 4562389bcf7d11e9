using System;
using System.Globalization;
using MvvmCross.Platform.Converters;
using Phoenix.Core;
using System.Xml.Linq;

namespace Zenvimex.Core
{
	/// <summary>
	/// A user's catalog, typically we will have up to two catalogs, the watchlist and favouites (both of which are private).
	/// </summary>
	public class UserCatalog : IMvxValueConverter<XElement, UserCatalog>
	{
		/// <summary>
		/// The name of the private catalog.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The (live or vod) site ID associated with this catalog.
		/// </summary>
		public string SiteId { get; set; }

		/// <summary>
		/// The sync token to be used to refresh/re-obtain the catalog from Broadpeek.
		/// </summary>
		public string Token { get; set; }

		public override string ToString()
		{
			return string.Format("[UserCatalog: Name={0}, SiteId={1}, Token={2}]", Name, SiteId, Token);
		}

		#region Conversion code

		/// <summary>
		/// Convert the XElement into the specified value type.
		/// </summary>
		/// <returns>The converted value.</returns>
		/// <param name="value">Unconverted value.</param>
		/// <param name="targetType">The destination type.</param>
		/// <param name="parameter">Optional parameter.</param>
		/// <param name="culture">Culture to use in the conversion.</param>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Dispatches by runtime type; a null value throws here, and anything that is neither
			// type fails the XElement cast.
			if (value.GetType() == typeof(UserCatalog))
			{
				return ConvertBack(((UserCatalog)value), targetType, parameter, culture);
			}
			else
			{
				return Convert((XElement)value, targetType, parameter, culture);
			}
		}

		/// <summary>
		/// Convert the value into the specified XElement returning a default if it cannot be converted.
		/// </summary>
		/// <returns>The converted value or default value (null) if the value cannot be converted.</returns>
		/// <param name="value">Unconverted value.</param>
		/// <param name="targetType">The destination type.</param>
		/// <param name="parameter">Optional parameter.</param>
		/// <param name="culture">Culture to use in the conversion.</param>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return ConvertBack((UserCatalog)value, targetType, parameter, culture);
		}

		/// <summary>
		/// Convert the XElement into the specified value type.
		/// </summary>
		/// <returns>The converted value.</returns>
		/// <param name="value">Unconverted value.</param>
		/// <param name="targetType">The destination type.</param>
		/// <param name="parameter">Optional parameter.</param>
		/// <param name="culture">Culture to use in the conversion.</param>
		public UserCatalog Convert(XElement value, Type targetType, object parameter, CultureInfo culture)
		{
			// Overwrites this instance's fields and returns it, so each conversion needs its own
			// instance. Missing attributes leave the default value.
			Name = value.Attribute("catalogName").ValueOrDefault<string>();
			SiteId = value.Attribute("siteId").ValueOrDefault<string>();
			Token = value.Attribute("token").ValueOrDefault<string>();

			return this;
		}

		/// <summary>
		/// Convert the value into the specified XElement returning a default if it cannot be converted.
		/// </summary>
		/// <returns>The converted value or default value (null) if the value cannot be converted.</returns>
		/// <param name="value">Unconverted value.</param>
		/// <param name="targetType">The destination type.</param>
		/// <param name="parameter">Optional parameter.</param>
		/// <param name="culture">Culture to use in the conversion.</param>
		public XElement ConvertBack(UserCatalog value, Type targetType, object parameter, CultureInfo culture)
		{
			// Writes the same three attributes that Convert reads, so a round trip keeps name,
			// site id and token.
			XElement element = new XElement("token");
			element.SetAttributeValue("catalogName", value.Name);
			element.SetAttributeValue("siteId", value.SiteId);
			element.SetAttributeValue("token", value.Token);
			return element;
		}

		#endregion
	}
}
