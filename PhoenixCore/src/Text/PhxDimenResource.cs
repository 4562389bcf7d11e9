using System.Globalization;

namespace Phoenix.Core
{
    /// <summary>
    /// A size resource. Built either from a fixed value (new PhxDimenResource(26)) or fluently for
    /// a palette entry (new PhxDimenResource().WithKey("font.size.x").WithValue(16)).
    /// </summary>
    public partial class PhxDimenResource : IPhxDimenResource
    {
        public PhxDimenResource()
        {
        }

        public PhxDimenResource(float value)
        {
            Value = value;
        }

        public string Key { get; set; }

        public float Value { get; set; }

        public PhxDimenResource WithKey(string key)
        {
            Key = key;
            return this;
        }

        public PhxDimenResource WithValue(float value)
        {
            Value = value;
            return this;
        }

        public override string ToString()
        {
            var value = Value.ToString(CultureInfo.InvariantCulture);
            return Key == null ? value : Key + "=" + value;
        }
    }
}
