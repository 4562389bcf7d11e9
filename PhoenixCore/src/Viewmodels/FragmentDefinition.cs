namespace Phoenix.Core
{
    /// <summary>
    /// One run of text with its font, size, colour and alignment, part of a
    /// <see cref="ContentDefinition"/>. The With* methods set a value on this fragment and return it.
    /// </summary>
    public partial class FragmentDefinition
    {
        /// <summary>A size at or below zero means the size of the place the text is shown in.</summary>
        public const float DefaultFontSize = -1;

        public FragmentDefinition()
        {
            FontSize = DefaultFontSize;
        }

        public string Text { get; set; }

        public string Font { get; set; }

        public float FontSize { get; set; }

        public Color FontColor { get; set; }

        public string Alignment { get; set; }

        /// <summary>A new fragment with no text, font or colour of its own and the default size.</summary>
        public static FragmentDefinition DefaultFragmentDefinition()
        {
            return new FragmentDefinition();
        }

        public FragmentDefinition WithText(string text)
        {
            Text = text;
            return this;
        }

        public FragmentDefinition WithFont(string font)
        {
            Font = font;
            return this;
        }

        public FragmentDefinition WithFontSize(float fontSize)
        {
            FontSize = fontSize;
            return this;
        }

        public FragmentDefinition WithFontColor(Color fontColor)
        {
            FontColor = fontColor;
            return this;
        }

        public FragmentDefinition WithAlignment(string alignment)
        {
            Alignment = alignment;
            return this;
        }
    }
}
