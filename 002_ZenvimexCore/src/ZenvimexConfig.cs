/*
 * Builds a config object from XML as an MvvmCross value converter. Converting reads the
 * PushMessage child into Message on the instance itself and returns that same instance, while
 * converting back is unsupported.
 */
using System;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Phoenix.Core;

using MvvmCross.Platform.Converters;

namespace Zenvimex.Core
{
    public class ZenvimexConfig : BaseData, IMvxValueConverter<XElement, ZenvimexConfig>
    { 
        public PushMessage Message { get; set; }

        public ZenvimexConfig()
        {
           
        }

        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a ZenvimexConfig target is converted; any other target falls to ConvertBack,
            // which throws.
            if(targetType == typeof(ZenvimexConfig))
                return Convert(value as XElement, targetType, parameter, culture);

            return ConvertBack(value, targetType, parameter, culture);
        }

         public ZenvimexConfig Convert(XElement value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            if(value != null)
            {
                // A null element leaves Message as it was. If the PushMessage child is absent,
                // Element returns null and that null is passed on to PushMessage.Convert.
                Message = new PushMessage().Convert(value.Element("PushMessage"), typeof(PushMessage), null, null);
            }

            return this;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
