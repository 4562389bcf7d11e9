using System;
using System.Globalization;
using MvvmCross.Platform.Converters;
using Phoenix.Core;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// A live channel whose programme the set-top box is recording shows its IQ button selected.
    /// </summary>
    public class RemoteRecordStatusToSelectedValueConverter : MvxValueConverter<RemoteRecordStatus, bool>
    {
        protected override bool Convert(RemoteRecordStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == RemoteRecordStatus.Recording;
        }
    }
}
