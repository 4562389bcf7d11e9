using System;
using System.Globalization;

namespace Phoenix.Core
{
    /// <summary>
    /// A value converter with typed input and output, still usable wherever MvvmCross expects
    /// its untyped converter.
    /// </summary>
    public partial interface IMvxValueConverter<TFrom, TTo> : MvvmCross.Platform.Converters.IMvxValueConverter
    {
        TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture);
    }
}
