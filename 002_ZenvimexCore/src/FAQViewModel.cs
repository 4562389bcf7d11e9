/*
 * Lists FAQ entries as rows that expand, and each toggle collapses the row that was open before.
 * The constructor registers the FAQ title copy and sets the navigation title when that copy
 * arrives. It then starts a background load that fetches the setup bundle, asks it for the FAQ,
 * and wraps each entry as an unselected Selection titled with its question. FAQItems stays null
 * until that load finishes, and the load raises one change notification for the whole list.
 * FAQViewModel and MainFAQViewModel add nothing to this behaviour.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Phoenix.Core;
using System.Linq;

namespace Zenvimex.Core
{
    public class BaseFAQViewModel : PhxViewModel
    {
        #region ObservableProperties
        #region TermsConditions

        private Selection<FAQItem> _selectedItem;
        private System.Collections.Generic.List<Selection<FAQItem>> _faqItems;
        #endregion

        #endregion

        private readonly IZenvimexAPIService _apiService;
        private readonly IAppCopySetter _copySetter;

        #region PhxProperties
        public Selection<FAQItem> SelectedItem
        {
            get { return this._selectedItem; }
            set
            {
                SetProperty(ref _selectedItem, value);
            }
        }

        public System.Collections.Generic.List<Selection<FAQItem>> FAQItems
        {
            get { return this._faqItems; }
            set
            {
                SetProperty(ref _faqItems, value);
            }
        }

        #endregion

        private MvxCommand<Selection<FAQItem>> toggleExpandChannelCommand;

        /// <summary>
        /// Gets the toggle expand channel command.
        /// </summary>
        /// <value>The toggle expand channel command.</value>
        public MvxCommand<Selection<FAQItem>> ToggleExpandChannelCommand
        {
            get
            {

                if (toggleExpandChannelCommand == null)
                {
                    toggleExpandChannelCommand = new MvxCommand<Selection<FAQItem>>(ToggleExpandChannelCommandExecute);
                }
                return toggleExpandChannelCommand;
            }
        }

        /// <summary>
        /// Accordion toggle, traced: with A open, tapping B finds A, opens B and closes A. Tapping
        /// A while it is open finds A itself, so A simply closes. The lookup runs before the flip;
        /// after it, FirstOrDefault could return the row just opened. SelectedItem records the last
        /// tapped row, whether that row ended open or closed.
        /// </summary>
        private void ToggleExpandChannelCommandExecute(Selection<FAQItem> sel)
        {
            var previouslyExpanded = FAQItems.FirstOrDefault(x => x.Identifier.IsExpanded == true);
            sel.Identifier.IsExpanded = !sel.Identifier.IsExpanded;
            if (previouslyExpanded != null && previouslyExpanded != sel)
            {
                previouslyExpanded.Identifier.IsExpanded = false;
            }
            SelectedItem = sel;
        }

        public BaseFAQViewModel(IZenvimexAPIService apiService, IAppCopySetter copySetter)
        {
            _apiService = apiService;
            _copySetter = copySetter;

            #region CopySetting

            //  Title
            _copySetter.RegisterCopy(ZenvimexAppCopy.FAQ_TITLE);

            // Apply all the copy setting in one go
            _copySetter.ApplyAsync((formattedItems) =>
            {
                //  run through the list 
                foreach (var formattedText in formattedItems)
                {
                    if (formattedText.Id == ZenvimexAppCopy.FAQ_TITLE)
                    {
                        NavigationTitle = formattedText.StringValue;
                    }

                }
            });
            #endregion

            FillUIAsync();
        }

        #region Private Members
        private async void FillUIAsync()
        {
            PhxTask.RunOnBackground(async () =>
            {
                // get the FAQ
                var faqItems = await (await _apiService.FetchSetupBundleAsync() as IZenvimexSetupBundle).FetchFAQAsync();

                // The list is built in the backing field and announced once at the end, which
                // avoids a notification for a list that is still empty.
                _faqItems = new System.Collections.Generic.List<Selection<FAQItem>>();
                foreach (var item in faqItems)
                {
                    _faqItems.Add(new Selection<FAQItem>
                    {
                        Identifier = item,
                        Title = item.Question,
                        Selected = false
                    });
                }

                RaisePropertyChanged(() => FAQItems);
            });
        }
        #endregion
    }

    /// <summary>
    /// Both subclasses only pass their services on to the base constructor.
    /// </summary>
    public class FAQViewModel : BaseFAQViewModel
    {
        public FAQViewModel(IZenvimexAPIService apiService, IAppCopySetter copySetter) :
            base(apiService, copySetter)
        {

        }

    }
    public class MainFAQViewModel : BaseFAQViewModel
    {
        public MainFAQViewModel(IZenvimexAPIService apiService, IAppCopySetter copySetter) :
            base(apiService, copySetter)
        {           
            }

    }

}
