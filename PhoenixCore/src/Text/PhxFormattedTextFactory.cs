/*
 * Maps formatter ids to text formatters and passes each formatting request to the formatter
 * registered under its id. Registering again under an existing id replaces the earlier formatter.
 * The concurrent dictionary lets registration and lookup run on different threads.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Phoenix.Core
{
    /// <summary>
    /// The formatted text factory, registered as a singleton with the app's formatters. Formatters
    /// may be registered and used from any thread.
    /// </summary>
    public partial class PhxFormattedTextFactory : IFormattedTextFactory
    {
        private readonly ConcurrentDictionary<string, ITextFormatter> _formatters = new ConcurrentDictionary<string, ITextFormatter>();

        public void RegisterFormatter(ITextFormatter formatter, string id)
        {
            if (formatter == null)
            {
                throw new ArgumentNullException(nameof(formatter));
            }
            if (id == null)
            {
                throw new ArgumentNullException(nameof(id));
            }

            _formatters[id] = formatter;
        }

        public IFormattedText FormatText(string formatterId, string format, object value)
        {
            // A null id is caught before TryGetValue, which would otherwise throw
            // ArgumentNullException, so both null and unknown ids end in KeyNotFoundException.
            if (formatterId == null || !_formatters.TryGetValue(formatterId, out ITextFormatter formatter))
            {
                throw new KeyNotFoundException($"No text formatter is registered under '{formatterId}'.");
            }

            return formatter.Format(format, value);
        }
    }
}
