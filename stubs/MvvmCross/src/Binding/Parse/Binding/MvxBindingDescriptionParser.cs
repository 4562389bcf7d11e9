// Stand-in for MvvmCross 5 (MvvmCross.Binding.Parse.Binding): the parser of MvxBind text.
using System;
using System.Collections.Generic;
using System.Globalization;
using MvvmCross.Binding.Binders;
using MvvmCross.Binding.Bindings;
using MvvmCross.Binding.Parse.PropertyPath;
using MvvmCross.Binding.ValueConverters;
using MvvmCross.Platform.Converters;

namespace MvvmCross.Binding.Parse.Binding
{
    /// <summary>
    /// Reads "Target Source.Path, Converter=Name, ConverterParameter='text', FallbackValue=1,
    /// Mode=TwoWay; Next ..." into descriptions. A binding is a target name, an optional source path
    /// (none binds the whole data context) and options; values are quoted strings, numbers, true,
    /// false, null or bare words. Converter names are looked up in the converter registry;
    /// CommandParameter='x' binds a command to run with x.
    /// </summary>
    public class MvxBindingDescriptionParser : IMvxBindingDescriptionParser
    {
        private readonly IMvxValueConverterRegistry _converters;

        public MvxBindingDescriptionParser(IMvxValueConverterRegistry converters)
        {
            _converters = converters;
        }

        public IList<MvxBindingDescription> Parse(string text)
        {
            var descriptions = new List<MvxBindingDescription>();
            text = text ?? string.Empty;
            var position = 0;
            while (position < text.Length)
            {
                var start = position;
                try
                {
                    var description = ParseOne(text, ref position);
                    if (description != null)
                    {
                        descriptions.Add(description);
                    }
                }
                catch (FormatException ex)
                {
                    // On a malformed binding, this stub skips only that binding, up to the next
                    // ';', and keeps parsing the rest. MvvmCross instead logs an error and returns
                    // null for the whole text.
                    position = start;
                    try
                    {
                        ReadUntilSeparator(text, ref position, ';');
                    }
                    catch (FormatException)
                    {
                        position = text.Length;
                    }

                    MvxBindingTrace.Error("Skipping the binding '{0}': {1}", text.Substring(start, position - start).Trim(), ex.Message);
                }

                position++;
            }

            return descriptions;
        }

        private MvxBindingDescription ParseOne(string text, ref int position)
        {
            SkipWhitespace(text, ref position);
            if (position >= text.Length || text[position] == ';')
            {
                return null;
            }

            var description = new MvxBindingDescription { TargetName = ReadName(text, ref position) };
            SkipWhitespace(text, ref position);
            description.SourcePath = ReadUntilSeparator(text, ref position, ',', ';').Trim();
            MvxPropertyPath.Parse(description.SourcePath);
            while (position < text.Length && text[position] == ',')
            {
                position++;
                SkipWhitespace(text, ref position);
                var key = ReadName(text, ref position);
                SkipWhitespace(text, ref position);
                if (position >= text.Length || text[position] != '=')
                {
                    throw new FormatException("Expected '=' after " + key);
                }

                position++;
                SkipWhitespace(text, ref position);
                SetOption(description, key, ReadValue(text, ref position));
                SkipWhitespace(text, ref position);
            }

            if (position < text.Length && text[position] != ';')
            {
                throw new FormatException("Unexpected '" + text[position] + "' at " + position);
            }

            return description;
        }

        private void SetOption(MvxBindingDescription description, string key, object value)
        {
            switch (key.ToLowerInvariant())
            {
                case "converter":
                    description.Converter = _converters.Find(Convert.ToString(value, CultureInfo.InvariantCulture));
                    if (description.Converter == null)
                    {
                        MvxBindingTrace.Warning("No value converter named {0} (binding {1})", value, description);
                    }

                    break;
                case "converterparameter":
                    description.ConverterParameter = value;
                    break;
                case "commandparameter":
                    description.Converter = new MvxCommandParameterValueConverter();
                    description.ConverterParameter = value;
                    break;
                case "fallbackvalue":
                    description.FallbackValue = value;
                    break;
                case "mode":
                    if (!Enum.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), true, out MvxBindingMode mode))
                    {
                        throw new FormatException("Unknown mode " + value);
                    }

                    description.Mode = mode;
                    break;
                default:
                    MvxBindingTrace.Warning("Ignoring the unknown option {0} of the binding {1}", key, description);
                    break;
            }
        }

        private static object ReadValue(string text, ref int position)
        {
            if (position < text.Length && (text[position] == '\'' || text[position] == '"'))
            {
                return MvxPropertyPath.ReadQuoted(text, ref position);
            }

            var word = ReadUntilSeparator(text, ref position, ',', ';').Trim();
            if (word.Length == 0)
            {
                throw new FormatException("Missing value at " + position);
            }

            if (bool.TryParse(word, out var flag))
            {
                return flag;
            }

            if (word == "null")
            {
                return null;
            }

            if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out var integer))
            {
                return integer;
            }

            if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
            {
                return number;
            }

            return word;
        }

        private static string ReadName(string text, ref int position)
        {
            var start = position;
            while (position < text.Length && (char.IsLetterOrDigit(text[position]) || text[position] == '_'))
            {
                position++;
            }

            if (position == start)
            {
                throw new FormatException("Expected a name at " + position);
            }

            return text.Substring(start, position - start);
        }

        /// <summary>Reads up to the first separator outside quotes and brackets (or the end).</summary>
        private static string ReadUntilSeparator(string text, ref int position, params char[] separators)
        {
            var start = position;
            var depth = 0;
            while (position < text.Length)
            {
                var c = text[position];
                if (c == '\'' || c == '"')
                {
                    MvxPropertyPath.ReadQuoted(text, ref position);
                    continue;
                }

                if (depth == 0 && Array.IndexOf(separators, c) >= 0)
                {
                    break;
                }

                depth += c == '[' ? 1 : c == ']' ? -1 : 0;
                position++;
            }

            return text.Substring(start, position - start);
        }

        private static void SkipWhitespace(string text, ref int position)
        {
            while (position < text.Length && char.IsWhiteSpace(text[position]))
            {
                position++;
            }
        }
    }
}
