/*
 * Binding converter from a PromptStyle to a drawable resource id for a button: Watch gets the
 * watch selector and every other style gets the smoke selector.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;
using Android.Content;
using Android.Util;
using Zenvimex.Core;
using Phoenix.Core;

namespace Zenvimex.Go.Core.Droid
{
    public class PromptStyleToButtonDrawableIdValueConverter : MvxValueConverter<PromptStyle, int>
    {
        #region Overrides of MvxValueConverter<PromptStyle,int>

        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <returns>The value.</returns>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="cultureInfo">Culture info.</param>
        protected override int Convert(PromptStyle value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            // Any PromptStyle value other than Watch, including values added later, falls through
            // to the smoke selector.
            return value == PromptStyle.Watch ? Resource.Drawable.button_watch_selector : Resource.Drawable.button_smoke_selector;
        }

        #endregion
    }
}
