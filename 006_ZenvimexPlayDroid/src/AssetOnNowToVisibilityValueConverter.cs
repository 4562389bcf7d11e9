/*
 * Maps an asset's isOnNow flag to a visibility string for binding. It returns "visible" only when
 * the asset exists and the flag is set, and "gone" otherwise, including for a null asset.
 */
using System;
using System.Globalization;
using Android.Graphics;
using Phoenix.Framework;
using Cirrious.CrossCore.Converters;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
	public class AssetOnNowToVisibilityValueConverter: MvxValueConverter<AssetBase, string>
    {
		protected override string Convert(AssetBase value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
			if (value != null && value.isOnNow){
				return "visible";
			}
			return "gone";
        }
    }
}
