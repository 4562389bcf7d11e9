/*
 * Turns an episode list into a count label. A single item gives the singular form "1 episode". Any
 * other count, including 0, gives the plural, such as "0 episodes" or "12 episodes". A null list
 * gives an empty string.
 */
using System;
using System.Collections.Generic;

using Cirrious.CrossCore.Converters;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
	public class SeasonTileEpisodesValueConverter : MvxValueConverter<List<AssetBase>, string>
	{
		#region implemented abstract members of MvxValueConverter

		protected override string Convert (List<AssetBase> value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
		{
			if (value != null)
			{
				if (value.Count == 1)
				{
					return "1 episode";
				}
				else 
				{
					return string.Format("{0} episodes", value.Count);
				}
			}

			return "";
		}

		#endregion
	}
}
