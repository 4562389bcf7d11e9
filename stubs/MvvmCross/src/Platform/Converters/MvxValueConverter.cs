// Stand-in for MvvmCross 5 (MvvmCross.Platform.Converters): the value converter base classes.
using System;
using System.Globalization;

namespace MvvmCross.Platform.Converters
{
    /// <summary>
    /// Untyped converter base; a direction that a subclass does not override is not supported.
    /// </summary>
    public abstract class MvxValueConverter : IMvxValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This stub throws here. MvvmCross's untyped base returns
            // MvxBindingConstant.UnsetValue from both Convert and ConvertBack instead.
            throw new NotSupportedException(GetType().Name + " does not convert to " + targetType);
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException(GetType().Name + " does not convert back to " + targetType);
        }
    }

    /// <summary>
    /// Typed converter base: the untyped calls cast the value and call the typed overloads, which a
    /// subclass overrides for the directions it supports.
    /// </summary>
    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(CastTo<TFrom>(value), targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertBack(CastTo<TTo>(value), targetType, parameter, culture);
        }

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException(GetType().Name + " does not convert " + typeof(TFrom).Name + " to " + typeof(TTo).Name);
        }

        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException(GetType().Name + " does not convert " + typeof(TTo).Name + " back to " + typeof(TFrom).Name);
        }

        private static T CastTo<T>(object value)
        {
            if (value is T typed)
            {
                return typed;
            }

            if (value == null)
            {
                return default(T);
            }

            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum)
            {
                return (T)(value is string text ? Enum.Parse(target, text, true) : Enum.ToObject(target, value));
            }

            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
            {
                return (T)System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            }

            throw new InvalidCastException("Cannot convert a " + value.GetType().FullName + " to " + typeof(T).FullName);
        }
    }
}
