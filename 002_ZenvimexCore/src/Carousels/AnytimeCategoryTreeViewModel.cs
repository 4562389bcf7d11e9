/*
 * Drives a category-tree screen with a two-step filter picker. Choosing a filter group highlights
 * it, lists its sub-options and opens the filter view. Choosing an option closes the view, then
 * either navigates to a "collection" page (for menu items marked ShowAll) or pushes a new tree
 * node filtered by the option's identifier. FilterGroup is shared state between both command
 * handlers and the ShowFilterView setter, which clears the highlight whenever the view is hidden.
 * Moving back to a node with a different root publishes a navigation message for the anytime page.
 */
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Zenvimex.Core.Carousels
{
    public class AnytimeCategoryTreeViewModel : CategoryTreeViewModel
    {
        private readonly IMvxMessenger _messenger;

        private const string PAGE_NAME = "anytime";

        private bool _showFilterView;
        public bool ShowFilterView
        {
            get => _showFilterView;
            set
            {
                SetProperty(ref _showFilterView, value);
                // SetProperty runs first, so this check reads the new value; hiding the view
                // clears the group highlight so no group stays marked after the picker closes.
                if (!_showFilterView && FilterGroup != null)
                    FilterGroup.Highlighted = false;
            }
        }

        public Selection<string> FilterGroup { get; private set; }

        private List<Selection<string>> _filterGroupOptions;
        public List<Selection<string>> FilterGroupOptions
        {
            get => _filterGroupOptions;
            private set => SetProperty(ref _filterGroupOptions, value);
        }

        private Selection<string> _selectedFilterOption;
        public Selection<string> SelectedFilterOption
        {
            get => _selectedFilterOption;
            set => SetProperty(ref _selectedFilterOption, value);
        }

        private MvvmCross.Core.ViewModels.MvxCommand<Selection<string>> _showFilterGroupCommand;
        public MvvmCross.Core.ViewModels.MvxCommand<Selection<string>> ShowFilterGroupCommand => _showFilterGroupCommand ?? (_showFilterGroupCommand = new MvvmCross.Core.ViewModels.MvxCommand<Selection<string>>(ExecuteShowFilterGroupCommand));

        private MvvmCross.Core.ViewModels.MvxCommand<Selection<string>> _selectFilterCommand;
        public MvvmCross.Core.ViewModels.MvxCommand<Selection<string>> SelectFilterCommand => _selectFilterCommand ?? (_selectFilterCommand = new MvvmCross.Core.ViewModels.MvxCommand<Selection<string>>(ExecuteSelectFilterCommand));

        public AnytimeCategoryTreeViewModel(IZenvimexAPIService apiService, IMvxMessenger messenger, IPlatformProperties platformProperties, IAppCopySetter copySetter) : base(apiService, platformProperties, copySetter)
        {
            // Registering the key here is what lets ConfigureTitlesAsync fetch this copy later
            // with GetCopy.
            copySetter.RegisterCopy(ZenvimexAppCopy.ANYTIME_BREADCRUMB);
            _messenger = messenger;
        }

        protected async override Task ConfigureTitlesAsync(CategoryTreeNode node)
        {
            await base.ConfigureTitlesAsync(node);
            // Replaces whatever breadcrumb the base set with the fixed anytime breadcrumb copy.
            Breadcrumb = _copySetter.GetCopy(ZenvimexAppCopy.ANYTIME_BREADCRUMB).StringValue;
        }

        protected override bool ShowSortOptionsForCanvasMenuItem(CanvasMenuItem selectedMenuItem)
        {
            // Sort options appear only for sortable items and only on tablets.
            return selectedMenuItem.Sortable && _platformProperties.DeviceFormFactor == FormFactor.Tablet;
        }

        protected virtual void ExecuteShowFilterGroupCommand(Selection<string> selection)
        {
            // Clears the old group first so at most one group is highlighted at a time.
            if (FilterGroup != null)
                FilterGroup.Highlighted = false;

            FilterGroup = selection;
            FilterGroup.Highlighted = true;
            FilterGroupOptions = selection.SubOptions;
            ShowFilterView = true;
        }

        protected virtual void ExecuteSelectFilterCommand(Selection<string> selection)
        {
            ShowFilterView = false;

            // Walks the whole menu tree through SubMenu and takes the first item whose Data equals
            // the option's Identifier.
            var menuItem = CurrentCanvas.Menu.Traverse(x => x.SubMenu).Where(arg => arg.Data == selection.Identifier).FirstOrDefault();
            if (menuItem != null && menuItem.ShowAll)
            {
                // For example, a ShowAll item yields "collection" with rootNodeId, filter set to
                // the item's Data, title, showAll as "True" and the current breadcrumb.
                var filteredUrl = "collection"
                    .WithQueryParameter("rootNodeId", RootNode.RootNode)
                    .WithQueryParameter("filter", menuItem.Data)
                    .WithQueryParameter("title", menuItem.Text)
                    .WithQueryParameter("showAll", true.ToString())
                    .WithQueryParameter("breadcrumb", Breadcrumb);

                NavigationService.NavigateToAsync(filteredUrl);
                // Returning here leaves SelectedFilterOption unchanged and pushes no node.
                return;
            }

            SelectedFilterOption = selection;
            // The new node keeps the current root and applies the option's identifier as its
            // filter.
            PushCategoryTreeNode(new CategoryTreeNode { RootNode = RootNode.RootNode, Filter = selection.Identifier });
        }

        protected override void WillNavigateBack(CategoryTreeNode fromNode, CategoryTreeNode toNode)
        {
            // Back navigation within the same root stays on this view; a different root sends
            // "anytime?id=" plus the target root.
            if (toNode.RootNode != fromNode.RootNode)
            {
                _messenger.Publish(new PhxNavigationMessage(this, $"anytime?id={toNode.RootNode}"));
            }
        }
    }
}
