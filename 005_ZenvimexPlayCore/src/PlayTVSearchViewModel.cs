/*
 * Switches the search state to Ready when the search text is null or empty, and to Active
 * otherwise.
 */
using Zenvimex.Go.Core;
using Zenvimex.Core;
using Phoenix.Core;

namespace Zenvimex.Play.Core
{
    public partial class PlayTVSearchViewModel : SearchViewModel
    {
        protected override void OnSearchTextChanged ()
        {
            if (string.IsNullOrEmpty (_searchText)) {
                RunStateTransition (SearchState.Ready);
            } else {
                RunStateTransition (SearchState.Active);
            }
        }
    }
}
