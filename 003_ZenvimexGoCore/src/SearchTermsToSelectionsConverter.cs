/*
 * Builds one option per term, using the term itself as the identifier. Its formatted title is
 * split into styled fragments around the first case-insensitive match of the term's query. A null
 * list gives an empty list, and the conversion works one way only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.Go.Core
{
    /// <summary>
    /// Turns search terms into the options of the suggestion list. A suggestion's title shows the
    /// part the user typed (its QueryTerm, matched without regard to case) in the bold style and
    /// the rest in the normal style; a recent search (no query) is shown whole in the recommend
    /// style.
    /// </summary>
    public partial class SearchTermsToSelectionsConverter : IMvxValueConverter<IList<ISearchTerm>, List<Selection<ISearchTerm>>>
    {
        readonly FragmentDefinition _normal;
        readonly FragmentDefinition _recommend;
        readonly FragmentDefinition _bold;

        public SearchTermsToSelectionsConverter(FragmentDefinition normal, FragmentDefinition recommend, FragmentDefinition bold)
        {
            _normal = normal;
            _recommend = recommend;
            _bold = bold;
        }

        public List<Selection<ISearchTerm>> Convert(IList<ISearchTerm> value, Type targetType, object parameter, CultureInfo culture)
        {
            var selections = new List<Selection<ISearchTerm>>();
            foreach (var term in value ?? new List<ISearchTerm>())
            {
                selections.Add(new Selection<ISearchTerm> { Identifier = term, Title = Title(term) });
            }
            return selections;
        }

        IFormattedText Title(ISearchTerm term)
        {
            var text = term.Term ?? string.Empty;
            // Only a SearchTerm carries a query; any other term is treated as having none.
            var query = (term as SearchTerm)?.QueryTerm;
            var content = new ContentDefinition();
            // For the text "Batman Begins" and the query "man", at is 3, which gives "Bat" in
            // normal, "man" in bold and " Begins" in normal.
            var at = string.IsNullOrEmpty(query) ? -1 : text.IndexOf(query, StringComparison.OrdinalIgnoreCase);
            if (at < 0)
            {
                // With no query the whole text uses the recommend style; a query not found in the
                // text gives the whole text in the normal style.
                content.WithFragment(CarouselTileTitleConverter.Fragment(string.IsNullOrEmpty(query) ? _recommend : _normal, text));
            }
            else
            {
                // Empty leading or trailing parts are skipped, so a match at the start or end
                // yields two fragments and a match of the whole text yields one.
                if (at > 0)
                {
                    content.WithFragment(CarouselTileTitleConverter.Fragment(_normal, text.Substring(0, at)));
                }
                content.WithFragment(CarouselTileTitleConverter.Fragment(_bold, text.Substring(at, query.Length)));
                if (at + query.Length < text.Length)
                {
                    content.WithFragment(CarouselTileTitleConverter.Fragment(_normal, text.Substring(at + query.Length)));
                }
            }
            return new PhxFormattedText(text).WithContentDefinition(content);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a list of terms becomes null, which gives an empty list.
            return Convert(value as IList<ISearchTerm>, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Suggestion options cannot be turned back into terms.");
        }
    }
}
