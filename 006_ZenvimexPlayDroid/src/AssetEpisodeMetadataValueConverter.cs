/*
 * Builds a bracketed metadata line for an asset, such as "(1h 30m, 350MB, available until
 * 05/03/2016)". It joins up to three parts, and each part appears only when its value is present.
 * Null input gives an empty string.
 */
using System;
using System.Collections.Generic;
using Cirrious.CrossCore.Converters;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
	public class AssetEpisodeMetadataValueConverter : MvxValueConverter<AssetBase, string>
	{
		#region implemented abstract members of MvxValueConverter

		protected override string Convert (AssetBase value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
		{
			if (value != null)
			{
				var bits = new List<string>();

				if (value.Duration > 0)
				{
					// Duration is treated as whole seconds. For example, 5400 seconds gives 1 hour
					// 30 minutes, which prints as "1h 30m". A duration under a minute, such as 45,
					// produces no time part at all.
					var time = new TimeSpan(0, 0, value.Duration);
					var timeDisp = string.Empty;
					if (time.Hours > 0)
					{
						timeDisp = time.Hours + "h";
					}
					if (time.Minutes > 0)
					{
						var minuteDisp = time.Minutes + "m";

						if (!string.IsNullOrEmpty(timeDisp))
						{
							timeDisp = string.Format("{0} {1}", timeDisp, minuteDisp);
						}
						else
						{
							timeDisp = minuteDisp;
						}
					}

					if (!string.IsNullOrEmpty(timeDisp))
					{
						bits.Add(timeDisp);
					}
				}

				if (!string.IsNullOrEmpty(value.FileSize))
				{
					bits.Add(value.FileSize);
				}

				// Live events get no expiry part. Every other asset shows its expiry date in
				// day/month/year order.
				if (!value.isLiveEvent)
				{
					bits.Add("available until " + value.ExpiresAt.ToString("dd/MM/yyyy"));
				}

				// When no part qualifies, the result is "()" rather than an empty string.
				return string.Format("({0})", string.Join(", ", bits.ToArray()));
			}

			return "";
		}

		#endregion
	}
}
