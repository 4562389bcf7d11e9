using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Phoenix.Core;

namespace Zenvimex.Go.Core
{
    /// <summary>
    /// Turns a tile's title lines into one styled text: the last line is the title, in the bold
    /// fragment's style; the lines before it (such as "S5 E2 ") lead it in the normal style.
    /// </summary>
    public partial class CarouselTileTitleConverter : IMvxValueConverter<IList<string>, IFormattedText>
    {
        readonly FragmentDefinition _normal;
        readonly FragmentDefinition _bold;

        public CarouselTileTitleConverter(FragmentDefinition normal, FragmentDefinition bold)
        {
            _normal = normal;
            _bold = bold;
        }

        public IFormattedText Convert(IList<string> value, Type targetType, object parameter, CultureInfo culture)
        {
            var lines = (value ?? new List<string>()).Where(x => !string.IsNullOrEmpty(x)).ToList();
            var content = new ContentDefinition();
            for (int i = 0; i < lines.Count; i++)
            {
                content.WithFragment(Fragment(i == lines.Count - 1 ? _bold : _normal, lines[i]));
            }

            return new PhxFormattedText(string.Concat(lines)).WithContentDefinition(content);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value as IList<string>, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("A styled title cannot be turned back into its lines.");
        }

        /// <summary>A copy of the style holding the text, so the styles given stay untouched.</summary>
        internal static FragmentDefinition Fragment(FragmentDefinition style, string text)
        {
            return new FragmentDefinition
            {
                Font = style.Font,
                FontSize = style.FontSize,
                FontColor = style.FontColor,
                Alignment = style.Alignment,
                Text = text
            };
        }
    }
}
