// Stand-in for Xamarin.Android's Java.Util.Locale and java.util.concurrent.atomic: a language tag
// over a .NET culture; atomic counters over Interlocked.
using System.Globalization;
using System.Threading;

namespace Java.Util
{
    public partial class Locale : Java.Lang.Object
    {
        public Locale(string language) : this(language, string.Empty)
        {
        }

        public Locale(string language, string country)
        {
            // Null becomes empty and case is kept as given, unlike Java, which throws on null,
            // lowercases the language and uppercases the country.
            Language = language ?? string.Empty;
            Country = country ?? string.Empty;
        }

        public string Language { get; }

        public string Country { get; }

        public static Locale Default
        {
            get
            {
                var culture = CultureInfo.CurrentCulture;
                var region = culture.Name.Contains("-") ? culture.Name.Substring(culture.Name.IndexOf('-') + 1) : string.Empty;
                return new Locale(culture.TwoLetterISOLanguageName, region);
            }
        }

        internal CultureInfo Culture
        {
            get
            {
                try
                {
                    return CultureInfo.GetCultureInfo(Country.Length > 0 ? Language + "-" + Country : Language);
                }
                catch (CultureNotFoundException)
                {
                    return CultureInfo.InvariantCulture;
                }
            }
        }

        public override string ToString()
        {
            return Country.Length > 0 ? Language + "_" + Country : Language;
        }
    }
}

namespace Java.Util.Concurrent.Atomic
{
    public partial class AtomicInteger : Java.Lang.Object
    {
        int _value;

        public AtomicInteger(int value)
        {
            _value = value;
        }

        public int Get()
        {
            return Volatile.Read(ref _value);
        }

        public void Set(int value)
        {
            Volatile.Write(ref _value, value);
        }

        public int IncrementAndGet()
        {
            return Interlocked.Increment(ref _value);
        }

        public bool CompareAndSet(int expect, int update)
        {
            return Interlocked.CompareExchange(ref _value, update, expect) == expect;
        }
    }
}
