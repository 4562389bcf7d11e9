/*
 * Picks the drawable resource id for a content classification badge, used by image bindings. Each
 * listed category maps to its own drawable, and NoClassification maps to a transparent one.
 */
using System;
using Phoenix.Core;
using MvvmCross.Platform.Converters;
using System.Globalization;

namespace Zenvimex.Go.Core.Droid
{
	public class ClassificationToImageValueConverter : MvxValueConverter<ClassificationCategory, int>
	{
		protected override int Convert(ClassificationCategory value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			// A category missing from the switch keeps this 0 and returns it.
			int resource = 0;

			switch (value)
			{
				case ClassificationCategory.G:
					resource = Resource.Drawable.g;
					break;

				case ClassificationCategory.P:
					resource = Resource.Drawable.pg;
					break;

				case ClassificationCategory.PG:
					resource = Resource.Drawable.av;
					break;

				case ClassificationCategory.M:
					resource = Resource.Drawable.m;
					break;

				case ClassificationCategory.MA15:
					resource = Resource.Drawable.ma15;
					break;

				case ClassificationCategory.R18:
					resource = Resource.Drawable.r18;
					break;

				case ClassificationCategory.NoClassification:
					resource = Resource.Drawable.nc_transparent;
					break;

			}

			return resource;
		}
	}

}
