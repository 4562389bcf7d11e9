/*
 * Only the Blocked state turns the bound enabled flag off; every other blocked state leaves the
 * view enabled.
 */
using Cirrious.CrossCore.Converters;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
	public class ContentBlockedStateToEnabledValueConverter : MvxValueConverter<ContentBlockedState, bool>
	{
		#region implemented abstract members of MvxValueConverter

		protected override bool Convert (ContentBlockedState value, System.Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
		{
			return value != ContentBlockedState.Blocked;
		}

		#endregion
	}
}
