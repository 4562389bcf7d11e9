using Phoenix.Core;
using System.Collections.Generic;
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
        /// A row's see-all names its collection by the row's data, a path, as the filter
        /// ("collection?rootNodeId=movies&amp;filter=all"): the node is the path's root node and
        /// filter, by which its menu item is found and its sorts reload.
        /// </summary>
        protected override void InitialiseRootNodeFromBundle(IDictionary<string, string> bundle)
        {
            var path = bundle.SafeGet("filter", "").ParseQueryParameters();
            if (path.ContainsKey(RootNodeIdKey))
            {
                bundle = new Dictionary<string, string>(bundle) { [RootNodeIdKey] = path[RootNodeIdKey], ["filter"] = path.SafeGet("filter", "") };
            }

            base.InitialiseRootNodeFromBundle(bundle);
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
