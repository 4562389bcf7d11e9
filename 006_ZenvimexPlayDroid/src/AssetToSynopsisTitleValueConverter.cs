/*
 * Returns the asset's title, extended to "Title (Year)" only for movies with a positive year.
 * Other content types show the bare title, and a null asset gives an empty string.
 */
using System;
using System.Globalization;
using Android.Graphics;
using Phoenix.Framework;
using Cirrious.CrossCore.Converters;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
	public class AssetToSynopsisTitleValueConverter: MvxValueConverter<AssetBase, string>
    {
		protected override string Convert(AssetBase value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
			if (value == null) {
				return "";
			}
			if (value.ContentType == ContentItemType.Movie && value.Year > 0) {
				return String.Format ("{0} ({1})", value.Title, value.Year);
			}
			return value.Title;
        }
    }
}
