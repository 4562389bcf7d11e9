/*
 * Reads the IPv4 and IPv6 network addresses from child elements of an XML element into this
 * instance; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using Phoenix.Core;

namespace Zenvimex.Core
{
	public class ZenvimexClientConfig : BaseData, IMvxValueConverter<XElement, ZenvimexClientConfig>
	{
		public string NetworkAddressV4 { get; private set; }
		public string NetworkAddressV6 { get; private set;}

		public ZenvimexClientConfig ()
		{
		}

		#region ValueConverter implementation

		/// <summary>
		/// Any target type other than ZenvimexClientConfig falls through to ConvertBack, which
		/// always throws.
		/// </summary>
		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			if(targetType == typeof(ZenvimexClientConfig)) {
				return Convert ((XElement)value, targetType, parameter, culture);
			}
			return ConvertBack (value, targetType, parameter, culture);
		}

		public ZenvimexClientConfig Convert (XElement value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null element leaves both addresses unchanged; missing child elements are read
			// through ValueOrDefault with an empty-string default.
			if (value != null) {
				NetworkAddressV4 = value.Element ("networkAddressV4").ValueOrDefault (string.Empty);
				NetworkAddressV6 = value.Element ("networkAddressV6").ValueOrDefault (string.Empty);
			}
			// Returns this same instance, so each conversion overwrites the fields set by the
			// previous one.
			return this;
		}

		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException ();
		}

		#endregion
	}
}
