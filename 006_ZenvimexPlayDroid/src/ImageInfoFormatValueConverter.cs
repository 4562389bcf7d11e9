/*
 * Fills in an image's suggested format from the binding parameter when the format is still
 * Unknown. The parameter's text is parsed as an ImageFormat name; for example "JPEG" sets JPEG. An
 * unparsable parameter leaves the format Unknown.
 */
using Cirrious.CrossCore.Converters;
using System;
using Phoenix.Core;
using System.Globalization;
using Cirrious.MvvmCross.Plugins.Messenger;
using Zenvimex.Core;
using Cirrious.CrossCore;

namespace Zenvimex.Play.Droid
{
    public class ImageInfoFormatValueConverter : MvxValueConverter<ImageInfo, ImageInfo>
    {
		protected override ImageInfo Convert(ImageInfo value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (value != null && value.SuggestedImageFormat == ImageFormat.Unknown && parameter != null) 
			{
				ImageFormat format = ImageFormat.Unknown;

                if(Enum.TryParse(parameter.ToString(), out format))
				{
                  // This changes the passed ImageInfo itself, and the same instance is returned,
                  // so every holder of it sees the new format.
                  value.SuggestedImageFormat = format;
				}
			}

			return value;
		}
    }
}
