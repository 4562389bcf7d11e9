namespace Phoenix.Core.Theme.Styles
{
    /// <summary>
    /// Style of a list: background, row separators and the colour of a section index.
    /// </summary>
    public partial class PhxListStyle : PhxViewStyle
    {
        public IPhxColorResource SeparatorColor { get; set; }

        public IPhxColorResource SectionIndexColor { get; set; }
    }
}
