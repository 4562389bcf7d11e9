/*
 * Returns "gone" when an image with a non-empty URL is present. A null image or an empty URL gives
 * "visible", so the bound view shows only while there is no image to display.
 */
using Cirrious.CrossCore.Converters;
using Phoenix.Core;
using System;

namespace Zenvimex.Play.Droid
{
	public class HideOnValidImageValueConverter : MvxValueConverter<ImageInfo, string>
	{
		#region implemented abstract members of MvxValueConverter

		protected override string Convert (ImageInfo value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
		{
			if ((value != null && !string.IsNullOrEmpty(value.ImageUrl)))
			{
				return "gone";
			}

			return "visible";
		}

		#endregion
	}
}
