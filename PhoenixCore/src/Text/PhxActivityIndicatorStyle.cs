namespace Phoenix.Core.Theme.Styles
{
    /// <summary>
    /// Style of a busy spinner: its colour and whether it is the large one.
    /// </summary>
    public partial class PhxActivityIndicatorStyle : PhxViewStyle
    {
        public IPhxColorResource Color { get; set; }

        public bool Large { get; set; }
    }
}
