using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Phoenix.Core
{
    /// <summary>
    /// Null-safe reading of XML documents: every helper accepts a missing node and then gives
    /// the default, so a chain such as
    /// <c>root.ElementNullSafe("a").AttributeNullSafe("b").ValueOrDefault(1)</c> never throws.
    /// </summary>
    public static partial class XmlExtensions
    {
        /// <summary>
        /// The attribute's value, or <paramref name="defaultValue"/> when the attribute is
        /// missing.
        /// </summary>
        public static string ValueOrDefault(this XAttribute attribute, string defaultValue = null)
        {
            return attribute != null ? attribute.Value : defaultValue;
        }

        /// <summary>
        /// The attribute's value read as <typeparamref name="T"/>; <paramref name="defaultValue"/>
        /// when the attribute is missing or its value does not fit the type.
        /// </summary>
        public static T ValueOrDefault<T>(this XAttribute attribute, T defaultValue = default(T))
        {
            return attribute == null ? defaultValue : ValueConversion.Convert(attribute.Value, defaultValue);
        }

        /// <summary>
        /// The element's text, or <paramref name="defaultValue"/> when the element is missing.
        /// </summary>
        public static string ValueOrDefault(this XElement element, string defaultValue = null)
        {
            return element != null ? element.Value : defaultValue;
        }

        /// <summary>
        /// The element's text read as <typeparamref name="T"/>; <paramref name="defaultValue"/>
        /// when the element is missing or its text does not fit the type.
        /// </summary>
        public static T ValueOrDefault<T>(this XElement element, T defaultValue = default(T))
        {
            return element == null ? defaultValue : ValueConversion.Convert(element.Value, defaultValue);
        }

        /// <summary>
        /// The text of the first of the elements, read as the type of
        /// <paramref name="defaultValue"/>; the default when there is none.
        /// </summary>
        public static T ValueOrDefault<T>(this IEnumerable<XElement> elements, T defaultValue)
        {
            var first = elements != null ? elements.FirstOrDefault() : null;
            return first.ValueOrDefault(defaultValue);
        }

        /// <summary>
        /// The named child element, or null when it or this element is missing.
        /// </summary>
        public static XElement ElementNullSafe(this XElement element, XName name)
        {
            return element != null ? element.Element(name) : null;
        }

        /// <summary>
        /// The named attribute, or null when it or this element is missing.
        /// </summary>
        public static XAttribute AttributeNullSafe(this XElement element, XName name)
        {
            return element != null ? element.Attribute(name) : null;
        }

        /// <summary>
        /// Writes a date as an attribute in the round-trip format that ValueOrDefault reads back.
        /// </summary>
        public static void SetAttributeDateTimeValue(this XElement element, XName name, DateTime value)
        {
            element.SetAttributeValue(name, value.ToString("o", CultureInfo.InvariantCulture));
        }
    }
}
