/*
 * Builds the two switches from the current settings when the page initialises and writes each flip
 * straight back to the settings, persisting them on every toggle. The outside-package switch is
 * stored inverted, so its Selected value is always the opposite of ShowProgramsInPackageOnly,
 * while the viewing switch maps directly.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.Go.Core
{
    /// <summary>
    /// The privacy settings page: two switches over the recommendations content discovery makes,
    /// "recommend programmes outside my package" (the opposite of ShowProgramsInPackageOnly) and
    /// "suggestions based on what I watch" (SuggestionsBasedOnViewing). Toggling one saves the
    /// settings; the next discovery query reads them.
    /// </summary>
    public partial class PrivacyViewModel : PhxToolbarViewModel
    {
        /// <summary>
        /// These identifiers are how ToggleAsync tells which setting an item controls.
        /// </summary>
        public const string OUTSIDE_PACKAGE_ITEM = "outsidePackage";
        public const string BASED_ON_VIEWING_ITEM = "basedOnViewing";

        readonly IAppCopySetter _copySetter;
        readonly IApplicationSettings _applicationSettings;
        List<Selection<string>> _privacyItems;
        MvxCommand<Selection<string>> _toggleItemCommand;

        public PrivacyViewModel(IAppCopySetter copySetter, IApplicationSettings applicationSettings)
        {
            _copySetter = copySetter;
            _applicationSettings = applicationSettings;
        }

        public List<Selection<string>> PrivacyItems
        {
            get { return _privacyItems; }
            set { SetProperty(ref _privacyItems, value); }
        }

        public MvxCommand<Selection<string>> ToggleItemCommand
        {
            // Created once on first access; each toggle runs on a background task, so the UI
            // thread does not wait for the settings to be saved.
            get { return _toggleItemCommand ?? (_toggleItemCommand = new MvxCommand<Selection<string>>(item => PhxTask.RunOnBackground(() => ToggleAsync(item)))); }
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // Copy is refreshed before the title and switch labels are read from it.
            await _copySetter.RefreshCopyAsync();
            NavigationTitle = _copySetter.GetCopy(ZenvimexAppCopy.PRIVACY_TITLE).StringValue;
            PrivacyItems = new List<Selection<string>>
            {
                new Selection<string>
                {
                    Identifier = OUTSIDE_PACKAGE_ITEM,
                    Title = _copySetter.GetCopy(ZenvimexAppCopy.PRIVACY_ALLOW_REC_OUTSIDE_PACKAGE),
                    Selected = !_applicationSettings.ShowProgramsInPackageOnly
                },
                new Selection<string>
                {
                    Identifier = BASED_ON_VIEWING_ITEM,
                    Title = _copySetter.GetCopy(ZenvimexAppCopy.PRIVACY_SUGGESTIONS_BASED_VIEWING),
                    Selected = _applicationSettings.SuggestionsBasedOnViewing
                }
            };
        }

        /// <summary>Flips the item's switch and saves it.</summary>
        public async Task ToggleAsync(Selection<string> item)
        {
            if (item == null)
            {
                return;
            }

            // The item is flipped first and the setting is derived from its new value, so turning
            // outside-package on sets ShowProgramsInPackageOnly to false. An unknown identifier
            // flips the item, changes no setting and still persists.
            item.Selected = !item.Selected;
            if (item.Identifier == OUTSIDE_PACKAGE_ITEM)
            {
                _applicationSettings.ShowProgramsInPackageOnly = !item.Selected;
            }
            else if (item.Identifier == BASED_ON_VIEWING_ITEM)
            {
                _applicationSettings.SuggestionsBasedOnViewing = item.Selected;
            }
            // Saved after every toggle, not batched.
            await _applicationSettings.PersistAsync();
        }
    }
}
