namespace Phoenix.Core
{
    /// <summary>
    /// The default selector: a flow's target is its route. Apps register their own selector to
    /// redirect targets.
    /// </summary>
    public partial class PhxNavigationSelector : IPhxNavigationSelector
    {
        public virtual string SelectNavigationPath(object source, string target)
        {
            return string.IsNullOrWhiteSpace(target) ? null : target.Trim();
        }
    }
}
