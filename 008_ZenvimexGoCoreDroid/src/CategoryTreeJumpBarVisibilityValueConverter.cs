using System;
using System.Globalization;
using MvvmCross.Platform.Converters;
using Zenvimex.Core.Carousels;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// Shows the jump bar only for the indexed A–Z list and hides it in every other layout.
    /// </summary>
    public class CategoryTreeJumpBarVisibilityValueConverter : MvxValueConverter<CategoryTreeType, string>
    {
        #region Overrides of MvxValueConverter<CategoryTreeType,string>

        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <returns>The value.</returns>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="cultureInfo">Culture info.</param>
        protected override string Convert(CategoryTreeType value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            // Returns Android visibility names as strings, for a binding that takes those names.
            return value == CategoryTreeType.IndexedItemList ? "visible" : "gone";
        }

        #endregion
    }
}
