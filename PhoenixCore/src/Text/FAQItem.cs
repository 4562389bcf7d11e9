using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using MvvmCross.Core.ViewModels;
using Newtonsoft.Json.Linq;

namespace Phoenix.Core
{
    /// <summary>
    /// One question and answer of the help pages, with whether the answer is shown. Convert reads
    /// an entry from the FAQ file and returns a new item each time, so one instance can convert a
    /// whole list. An entry is an XML &lt;entry&gt; with "question" and "answer" child elements
    /// or attributes, or a JSON object with "question" and "answer"; an entry without a question
    /// is rejected with a FormatException.
    /// </summary>
    public partial class FAQItem : MvxNotifyPropertyChanged
    {
        private bool _isExpanded;

        public IFormattedText Question { get; private set; }

        public IFormattedText Answer { get; private set; }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { SetProperty(ref _isExpanded, value); }
        }

        public FAQItem Convert(XElement value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            return Create(ReadXml(value, "question"), ReadXml(value, "answer"));
        }

        public FAQItem Convert(JToken value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is JObject entry))
            {
                throw new FormatException("A FAQ entry must be a JSON object.");
            }

            return Create((string)entry["question"], (string)entry["answer"]);
        }

        private static string ReadXml(XElement entry, string name)
        {
            var element = entry.Elements().FirstOrDefault(x => string.Equals(x.Name.LocalName, name, StringComparison.OrdinalIgnoreCase));
            if (element != null)
            {
                return element.Value.Trim();
            }

            var attribute = entry.Attributes().FirstOrDefault(x => string.Equals(x.Name.LocalName, name, StringComparison.OrdinalIgnoreCase));
            return attribute?.Value.Trim();
        }

        private static FAQItem Create(string question, string answer)
        {
            if (string.IsNullOrWhiteSpace(question))
            {
                throw new FormatException("A FAQ entry has no question.");
            }

            return new FAQItem
            {
                Question = new PhxFormattedText(question),
                Answer = new PhxFormattedText(answer ?? string.Empty)
            };
        }
    }
}
