/*
 * Turns the mere presence of an asset into visibility, whatever its properties: any non-null asset
 * gives "visible", and null gives "gone".
 */
using System;
using System.Globalization;
using Android.Graphics;
using Phoenix.Framework;
using Cirrious.CrossCore.Converters;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
	public class AssetToVisibilityValueConverter: MvxValueConverter<AssetBase, string>
    {
		protected override string Convert(AssetBase value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
			if (value != null){
				return "visible";
			}
			return "gone";
        }
    }
}
