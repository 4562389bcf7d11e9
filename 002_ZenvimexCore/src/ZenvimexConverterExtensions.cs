using System;

namespace Zenvimex.Core
{
    public static class ZenvimexConverterExtensions
    {
        /// <summary>Converts a string to an AgePreferenceCategory.</summary>
        public static AgePreferenceCategory ToAgePreferenceCategory(this string str, AgePreferenceCategory defaultValue)
        {
            AgePreferenceCategory age = defaultValue;
            if (String.IsNullOrEmpty(str))
            {
                return age;
            }

            // TryParse sets age to the enum default on failure, so the result is checked and age
            // is reset below only if parsing fails.
            if (!Enum.TryParse(str, out age))
            {
                age = defaultValue;
            }

            return age;
        }
    }
}
