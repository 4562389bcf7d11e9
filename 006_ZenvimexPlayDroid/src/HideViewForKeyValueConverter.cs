/*
 * Hides the view bound to the one key equal to the PRIVACY_ALLOW_REC_OUTSIDE_PACKAGE copy
 * constant. It shows the view for every other string, null included.
 */
using System;
using Android.Graphics;
using Cirrious.CrossCore.Converters;
using Zenvimex.Core;
using System.Globalization;

namespace Zenvimex.Play.Droid
{
    public class HideViewForKeyValueConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (value == ZenvimexAppCopy.PRIVACY_ALLOW_REC_OUTSIDE_PACKAGE)
            {
                return "gone";
            }
            return "visible";
        }
    }
}
