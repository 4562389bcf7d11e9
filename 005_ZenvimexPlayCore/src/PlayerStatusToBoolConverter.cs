using System;
using System.Globalization;
using System.Linq;
using MvvmCross.Platform.Converters;
using OBSAFEN.Core;

namespace Zenvimex.Play.Core
{
    /// <summary>
    /// True when the player's status is one of the statuses given as the parameter (one status or
    /// an array of them), such as Buffering and Opening for a loading indicator.
    /// </summary>
    public partial class PlayerStatusToBoolConverter : MvxValueConverter<MELVOTRAPlayerStatus, bool>
    {
        protected override bool Convert(MELVOTRAPlayerStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            var statuses = parameter as MELVOTRAPlayerStatus[];
            if (statuses == null && parameter is MELVOTRAPlayerStatus status)
            {
                statuses = new[] { status };
            }

            return statuses != null && statuses.Contains(value);
        }
    }
}
