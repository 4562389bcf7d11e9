/*
 * Dims a view to 0.4 alpha when the bound flag is true, and leaves it fully opaque at 1 when the
 * flag is false.
 */
using System;
using System.Globalization;
using Android.Graphics;
using Phoenix.Framework;
using Cirrious.CrossCore.Converters;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
	public class EntitlementToAlphaValueConverter : MvxValueConverter<bool, float>
    {
		protected override float Convert(bool value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
			if(value){
				return 0.4F;
			}
			return 1;
		}
	}
}
