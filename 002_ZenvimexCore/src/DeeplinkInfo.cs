/*
 * Describes one deeplink rule: a regex that picks the rule, a navigation path template with
 * placeholders, and pairs that map a key found in the link to the placeholder name it fills. The
 * With methods build a rule fluently and each returns the same instance. The converter methods
 * read a rule from JSON or from XML and write one back as XML; when the source has no path, the
 * converter's string parameter is used. Any exception while reading is swallowed, so the returned
 * rule keeps only the fields set before the failure.
 */
using System;
using System.Collections.Generic;
using Phoenix.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml.Linq;
using MvvmCross.Platform.Converters;
using System.Globalization;

namespace Zenvimex.Core
{
    public class DeeplinkInfo : IMvxValueConverter<JToken, DeeplinkInfo>, IMvxValueConverter, IMvxValueConverter<XElement, DeeplinkInfo>
	{
        #region private vars
        /// <summary>
        /// Stays null until a With pair method runs, so ValidPairs can be null on a rule without
        /// pairs.
        /// </summary>
        private Dictionary<string,string> _validPairs;
        #endregion

        public string NavPath { get; private set;}
        public string MatchingRegex { get; private set;}
        /// <summary>
        /// Read-only view of the same dictionary the With pair methods change, so it sees later
        /// additions.
        /// </summary>
        public IReadOnlyDictionary<string,string> ValidPairs { get { return this._validPairs; }}

        public DeeplinkInfo()
        {
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless constructor, so NavPath stays unset
        /// there as well.
        /// </summary>
        public DeeplinkInfo(string path = null)
        {
            this.NavPath = path;
        }

        public DeeplinkInfo WithNavPath(string path)
        {
            // A null or empty path is ignored and the current path is kept, so a later call cannot
            // clear it.
            if(!string.IsNullOrEmpty(path))
            {
                this.NavPath = path;
            }
            return this;
        }

        public DeeplinkInfo WithValidPair(string key, string val)
        {
            // The dictionary is created even if the pair is then rejected, so after any call
            // ValidPairs is non-null.
            if(this._validPairs == null)
            {
                this._validPairs = new Dictionary<string, string> ();
            }
            // A pair whose key or value is null or empty is dropped; a repeated key overwrites the
            // earlier value.
            if(!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(val))
            {
                this._validPairs[key] = val;
            }
            return this;
        }

        public DeeplinkInfo WithValidPairs(Dictionary<string,string> newDic)
        {
            if(this._validPairs == null)
            {
                this._validPairs = new Dictionary<string, string> ();
            }
            // Entries with an empty key or value are skipped, and a key already present takes the
            // new value.
            foreach(string key in newDic.Keys)
            {
                if(!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(newDic[key]))
                {
                    this._validPairs[key] = newDic[key];
                }
            }
           	return this;
		}

		public DeeplinkInfo WithMatchingRegex(string regexExpression)
        {
            MatchingRegex = regexExpression;
            return this;
        }

        #region MvxConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
			// Only an exact XElement goes to the XML reader; every other value is cast to JToken.
			if(value.GetType() == typeof(XElement))
			{
				return Convert((XElement)value, targetType, parameter, culture);
			}

			return Convert((JToken)value, targetType, parameter, culture);
        }

        public DeeplinkInfo Convert(JToken jNode, Type targetType, object parameter, CultureInfo culture)
        {
            DeeplinkInfo result = new DeeplinkInfo();
            try
            {
                // A non-string or missing parameter becomes an empty string, which is the path
                // fallback.
                string parameterString = (parameter != null && parameter is string) ? (string)parameter : "";
                result.MatchingRegex = jNode.GetNodeAtPath("matchingRegex").ValueOrDefault<string>("");
                result.NavPath = jNode.GetNodeAtPath("navigationPath").ValueOrDefault<string>((parameterString));
                // validPairs is turned back into JSON text and deserialized as a string
                // dictionary, so the node must be a flat object of string values.
                result.WithValidPairs(JsonConvert.DeserializeObject<Dictionary<string, string>>(jNode.GetNodeAtPath("validPairs").ToString()));
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Goes to the DeeplinkInfo overload and so returns an XElement, not JSON.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert((DeeplinkInfo)value, targetType, parameter, culture);
        }

        /// <summary>
        /// The rule as the XML element that Convert reads back: the regex and navigation path as
        /// attributes, each valid pair as a child of validPairs named by its key.
        /// </summary>
        public XElement Convert(DeeplinkInfo value, Type targetType, object parameter, CultureInfo culture)
        {
            XElement validPairs = new XElement("validPairs");
            // A rule with no pairs still gets an empty validPairs element.
            foreach (var pair in value.ValidPairs ?? new Dictionary<string, string>())
            {
                validPairs.Add(new XElement(pair.Key, pair.Value));
            }

            // The XML reader does not check the root's name, so this "info" element can be read
            // back as a rule.
            return new XElement("info", validPairs)
                .SetAttributeValueNullSafe("matchingRegex", value.MatchingRegex)
                .SetAttributeValueNullSafe("navigationPath", value.NavPath);
        }
        #endregion

        #region IMvxValueConvert implementation
		public DeeplinkInfo Convert(XElement deeplinkInfoXml, Type targetType, object parameter, CultureInfo culture)
        {
            DeeplinkInfo result = new DeeplinkInfo();
            try
            {
                // As in the JSON reader, the parameter is the navigation path fallback.
                string parameterString = (parameter != null && parameter is string) ? (string)parameter : "";
				result.MatchingRegex = deeplinkInfoXml.Attribute("matchingRegex").ValueOrDefault<string>("");
				result.NavPath = deeplinkInfoXml.Attribute("navigationPath").ValueOrDefault<string>(parameterString);
				// Each child of validPairs is a pair: its name is the key; children whose value is
				// empty are skipped.
				foreach(XElement element in deeplinkInfoXml.Descendants(XName.Get("validPairs")).Elements())
                {
                    // Descendants searches at any depth, so validPairs elements nested deeper are
                    // read too.
                    result.WithValidPair(element.Name.ToString(), element.ValueOrDefault<string>(""));
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
        #endregion
    }
}
