/*
 * Maps a classification category to the drawable resource ID of its rating badge, for binding to
 * an image view. It uses one case per listed category, with None getting its own badge.
 */
using Cirrious.CrossCore.Converters;
using Phoenix.Core;

namespace Zenvimex.Play.Droid
{
	public class ClassificationToImageValueConverter : MvxValueConverter<ClassificationCategory, int>
	{
		#region implemented abstract members of MvxValueConverter

		protected override int Convert (ClassificationCategory value, System.Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
		{
			// Any category value not matched below falls through and returns 0, so no badge
			// drawable is picked. Only the seven listed categories produce a resource ID.
			var id = 0;

			switch (value)
			{
				case ClassificationCategory.Low:
					id = Resource.Drawable.class_low;
					break;
				case ClassificationCategory.PG:
					id = Resource.Drawable.class_pg;
					break;
				case ClassificationCategory.Mid:
					id = Resource.Drawable.class_m;
					break;
				case ClassificationCategory.MA_15:
					id = Resource.Drawable.class_ma;
					break;
				case ClassificationCategory.R_18:
					id = Resource.Drawable.class_r;
					break;
				case ClassificationCategory.X_18:
					id = Resource.Drawable.class_x;
					break;
				case ClassificationCategory.None:
					id = Resource.Drawable.class_none;
					break;
			}

			return id;
		}

		#endregion
	}
}
