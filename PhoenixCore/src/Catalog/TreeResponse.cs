using System;
using System.Globalization;
using System.Xml.Linq;

namespace Phoenix.Core
{
    /// <summary>
    /// A category tree as the headend answers it.
    /// </summary>
    public partial class TreeResponse
    {
        public XElement Tree { get; private set; }

        public TreeResponse Convert(XElement value, Type targetType, object parameter, CultureInfo culture)
        {
            Tree = value;
            return this;
        }
    }
}
