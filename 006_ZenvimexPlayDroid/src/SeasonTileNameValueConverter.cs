/*
 * Formats a season number as a label, for example 3 becomes "Season 3". The culture argument is
 * not used.
 */
using Cirrious.CrossCore.Converters;

namespace Zenvimex.Play.Droid
{
	public class SeasonTileNameValueConverter : MvxValueConverter<int, string>
	{
		#region implemented abstract members of MvxValueConverter

		protected override string Convert (int value, System.Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
		{
			return string.Format ("Season {0}", value);
		}

		#endregion
	}
}
