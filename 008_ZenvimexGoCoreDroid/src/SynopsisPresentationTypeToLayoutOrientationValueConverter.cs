/*
 * Binds a synopsis presentation type to a linear layout orientation: Description stacks
 * vertically, and every other type lays out horizontally.
 */
using System;
using System.Globalization;
using Android.Widget;

namespace Zenvimex.Go.Core.Droid
{
	public class SynopsisPresentationTypeToLayoutOrientationValueConverter : MvvmCross.Platform.Converters.MvxValueConverter<SynopsisPresentationType, Orientation>
	{
		override protected Orientation Convert(SynopsisPresentationType value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return value == SynopsisPresentationType.Description ? Orientation.Vertical : Orientation.Horizontal;
		}
	}
}
