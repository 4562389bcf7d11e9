namespace Phoenix.Core
{
    /// <summary>
    /// A colour resource. Built either from a fixed colour (new PhxColorResource(Color.White)) or
    /// fluently for a palette entry (new PhxColorResource().WithKey("color.x").WithValue(...)).
    /// </summary>
    public partial class PhxColorResource : IPhxColorResource
    {
        public PhxColorResource()
        {
        }

        public PhxColorResource(Color value)
        {
            Value = value;
        }

        public string Key { get; set; }

        public Color Value { get; set; }

        public PhxColorResource WithKey(string key)
        {
            Key = key;
            return this;
        }

        public PhxColorResource WithValue(Color value)
        {
            Value = value;
            return this;
        }

        public override string ToString()
        {
            return Key == null ? Value.ToString() : Key + "=" + Value;
        }
    }
}
