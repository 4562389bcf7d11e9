/*
 * Maps a classification category to the drawable resource id of its rating badge, with one switch
 * case per category.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;
using Phoenix.Core;

namespace Phoenix.Platform.Droid.Client
{
    public class ClassificationToImageValueConverter : MvxValueConverter<ClassificationCategory, int>
    {
        protected override int Convert(ClassificationCategory value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // Starts at 0, so a category with no case below yields 0 instead of a drawable. The
            // cases shown cover G, PG, M, MA15, R18, AdultVerified and None.
            var result = 0;
            switch (value)
            {
                case ClassificationCategory.G:
                {
                    result = Resource.Drawable.g;
                    break;
                }
                case ClassificationCategory.PG:
                {
                    result = Resource.Drawable.pg;
                    break;
                }
                case ClassificationCategory.M:
                {
                    result = Resource.Drawable.m;
                    break;
                }
                case ClassificationCategory.MA15:
                {
                    result = Resource.Drawable.ma15;
                    break;
                }
                case ClassificationCategory.R18:
                {
                    result = Resource.Drawable.r18;
                    break;
                }
                case ClassificationCategory.AdultVerified:
                {
                    result = Resource.Drawable.av;
                    break;
                }
                // None still gets a real resource, nc_transparent, rather than the 0 fallback, so
                // the bound image view always receives a valid id for this category.
                case ClassificationCategory.None:
                {
                    result = Resource.Drawable.nc_transparent;
                    break;
                }
            }
            return result;
        }
    }
}
