namespace Phoenix.Core.Theme.Styles
{
    /// <summary>
    /// Style keys that Phoenix views look up themselves, so an app theme must register them under
    /// these names.
    /// </summary>
    public partial class StyleNames
    {
        public const string CancelButton = "style.cancelButton";
    }
}
