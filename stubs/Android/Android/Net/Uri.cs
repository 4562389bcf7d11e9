// Stand-in for Xamarin.Android's Android.Net.Uri: parses a URI string into scheme, authority, path,
// query and fragment.
using System;

namespace Android.Net
{
    public sealed partial class Uri : Java.Lang.Object
    {
        readonly string _text;

        Uri(string text)
        {
            _text = text;
            int colon = text.IndexOf(':');
            int slash = text.IndexOf('/');
            if (colon > 0 && (slash < 0 || colon < slash))
            {
                Scheme = text.Substring(0, colon);
                SchemeSpecificPart = text.Substring(colon + 1);
            }
            else
            {
                SchemeSpecificPart = text;
            }

            var rest = SchemeSpecificPart;
            int hash = rest.IndexOf('#');
            if (hash >= 0)
            {
                Fragment = rest.Substring(hash + 1);
                rest = rest.Substring(0, hash);
            }

            int question = rest.IndexOf('?');
            if (question >= 0)
            {
                Query = rest.Substring(question + 1);
                rest = rest.Substring(0, question);
            }

            if (rest.StartsWith("//", StringComparison.Ordinal))
            {
                int end = rest.IndexOf('/', 2);
                Authority = end < 0 ? rest.Substring(2) : rest.Substring(2, end - 2);
                rest = end < 0 ? string.Empty : rest.Substring(end);
            }

            Path = rest;
        }

        public string Scheme { get; }

        public string SchemeSpecificPart { get; }

        public string Authority { get; }

        public string Host
        {
            get { return Authority?.Split(':')[0]; }
        }

        public string Path { get; }

        public string Query { get; }

        public string Fragment { get; }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public static Uri FromParts(string scheme, string ssp, string fragment)
        {
            return new Uri(scheme + ":" + ssp + (fragment == null ? string.Empty : "#" + fragment));
        }

        public string GetQueryParameter(string key)
        {
            foreach (var pair in (Query ?? string.Empty).Split('&'))
            {
                // A pair with no equals sign is skipped, so a bare key such as "flag" gives null
                // here, where Android gives an empty string.
                int equals = pair.IndexOf('=');
                if (equals > 0 && System.Uri.UnescapeDataString(pair.Substring(0, equals)) == key)
                {
                    return System.Uri.UnescapeDataString(pair.Substring(equals + 1).Replace('+', ' '));
                }
            }

            return null;
        }

        public override string ToString()
        {
            return _text;
        }

        public override bool Equals(object obj)
        {
            return obj is Uri other && other._text == _text;
        }

        public override int GetHashCode()
        {
            return _text.GetHashCode();
        }
    }
}
