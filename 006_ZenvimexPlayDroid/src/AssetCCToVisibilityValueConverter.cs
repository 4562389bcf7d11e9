/*
 * Maps an asset's CC flag to a visibility string for binding. It returns "visible" only when the
 * asset exists and has CC set, and "gone" otherwise, including for a null asset.
 */
using System;
using System.Globalization;
using Android.Graphics;
using Phoenix.Framework;
using Cirrious.CrossCore.Converters;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
	public class AssetCCToVisibilityValueConverter: MvxValueConverter<AssetBase, string>
    {
		protected override string Convert(AssetBase value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
			if (value != null && value.CC){
				return "visible";
			}
			return "gone";
        }
    }
}
