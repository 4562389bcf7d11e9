namespace Phoenix.Core
{
    /// <summary>
    /// The style of a plain view, and the base of every other style: what the resource container
    /// holds and platform views read. Properties left unset (null, 0) mean "keep the view's
    /// own".
    /// </summary>
    public partial class PhxViewStyle
    {
        public IPhxColorResource BackgroundColor { get; set; }

        /// <summary>
        /// Background per view state; a view uses it in place of BackgroundColor when set.
        /// </summary>
        public PhxStyleViewState<IPhxColorResource> BackgroundSelector { get; set; }

        public float CornerRadius { get; set; }
    }
}
