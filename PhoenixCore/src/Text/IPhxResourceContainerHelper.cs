using Phoenix.Core.Theme;

namespace Phoenix.Core
{
    /// <summary>
    /// An app's theme definition: registers the app's named styles into a resource container.
    /// </summary>
    public partial interface IPhxResourceContainerHelper
    {
        void FillResourceContainerStyles(IPhxResourceContainer container);
    }
}
