using Phoenix.Core;
using System.Linq;

namespace Zenvimex.Core.Carousels
{
    /// <summary>
    /// Category tree shown by the collection page, which reads its root node from the "rootNodeId"
    /// query key. That is the key the anytime view model writes.
    /// </summary>
    public class CollectionCategoryTreeViewModel : CategoryTreeViewModel
    {
        protected override string RootNodeIdKey => "rootNodeId";

        public CollectionCategoryTreeViewModel(IZenvimexAPIService apiService, IPlatformProperties platformProperties, IAppCopySetter copySetter) : base(apiService, platformProperties, copySetter)
        {
        }

        /// <summary>
        /// Sort options appear on phones only here, the opposite of the anytime tree.
        /// </summary>
        protected override bool ShowSortOptionsForCanvasMenuItem(CanvasMenuItem selectedMenuItem)
        {
            return selectedMenuItem.Sortable && _platformProperties.DeviceFormFactor == FormFactor.Phone;
        }

        /// <summary>
        /// The selected menu item is the first one anywhere in the menu tree whose Data equals the
        /// filter, or null if none does.
        /// </summary>
        protected override CanvasMenuItem SelectedCanvasMenuItem(Canvas canvas, string filter)
        {
            return canvas.Menu.Traverse(arg => arg.SubMenu).Where(arg => arg.Data == filter).FirstOrDefault();
        }
    }
}
