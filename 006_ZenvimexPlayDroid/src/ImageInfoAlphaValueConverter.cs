/*
 * Returns a new ImageInfo built from the input with its Alpha set from the binding parameter. This
 * happens only when the parameter is a boxed double, for example 0.5. Any other parameter,
 * including an int such as 1, or a null value, returns the input unchanged.
 */
using System;
using Cirrious.CrossCore.Converters;
using Phoenix.Core;

namespace Zenvimex.Play.Droid
{
	public class ImageInfoAlphaValueConverter : MvxValueConverter<ImageInfo, ImageInfo>
	{
		#region implemented abstract members of MvxValueConverter

		protected override ImageInfo Convert (ImageInfo value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
		{
			if ((value != null) && (parameter is Double))
			{
				return new ImageInfo(value) { Alpha = (float)System.Convert.ToDouble(parameter) };
            }

			return value;
		}

		#endregion
	}
}
