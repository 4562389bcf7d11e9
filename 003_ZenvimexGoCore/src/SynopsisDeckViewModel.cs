/*
 * Keeps a navigable deck of synopsis pages: a stack of history items records every synopsis
 * opened, and a bounded list of view models holds the pages actually shown. Initialize and Update
 * push a synopsis, and HandleBack pops one until only the first remains. Each push or pop edits
 * the view model list and raises a property change whose hint and indices describe the edit. Once
 * the list is full, pushes and pops recycle existing view models instead of creating or discarding
 * them. Finalize shuts down every buffered view model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

using Phoenix.Core;
using Zenvimex.Core;

using MvvmCross.Platform;
using Zenvimex.API.Authentication;

using MvvmCross.Plugins.Messenger;

using Newtonsoft.Json.Linq;
using System.Linq;

namespace Zenvimex.Go.Core
{
    public class SynopsisDeckViewModel : PhxToolbarViewModel
    {
        //------------------------------------------------------------------------------------------------
        // CONSTANTS

        private const int DEFAULT_VIEW_BUFFER_LIMIT = 5;
        /// <summary>
        /// Desktop uses this limit, so the list normally grows by one view model per synopsis and
        /// the recycling branches are not reached.
        /// </summary>
        private const int MAX_VIEW_BUFFER_LIMIT = 999;
        /// <summary>
        /// Recycling takes and re-inserts at this index, so slot 0 keeps the first synopsis for the
        /// life of the deck.
        /// </summary>
        private const int VIEW_REUSE_START_INDEX = 1;

        //------------------------------------------------------------------------------------------------
        // PROPERTIES

        private Stack<SynopsisHistoryItem> _synopsisStack;
        /// <summary>
        /// While the stack is smaller than the limit this holds one view model per stack entry in
        /// push order. Once full, slot 0 shows the bottom entry and the other slots show the newest
        /// entries.
        /// </summary>
        private List<SynopsisViewModel> _synopsisVMBuffer;
        private int _viewBufferLimit;

        public List<SynopsisViewModel> SynopsisViewModelBuffer
        {
            get { return _synopsisVMBuffer; }
        }

        public int ViewBufferLimit
        {
            get { return _viewBufferLimit; }
        }

        public int DataStackSize
        {
            get { return _synopsisStack.Count; }
        }

        public int ViewBufferSize
        {
            get { return _synopsisVMBuffer.Count; }
        }

        public int ViewReuseStartIndex
        {
            get { return VIEW_REUSE_START_INDEX; }
        }

        //------------------------------------------------------------------------------------------------
        // CLASS METHODS
        public SynopsisDeckViewModel() : base()
        {
            _synopsisVMBuffer = new List<SynopsisViewModel>();
            _synopsisStack = new Stack<SynopsisHistoryItem>();

            _viewBufferLimit = DEFAULT_VIEW_BUFFER_LIMIT;
            if (Mvx.Resolve<IPlatformProperties>().OS == OSEnvironment.Desktop)
                _viewBufferLimit = MAX_VIEW_BUFFER_LIMIT;
        }

        //------------------------------------------------------------------------------------------------

        public override Task Initialize()
        {
            /* Inject Synopsis */
            AddSynopsis(ParameterBundle?.Data);

            // The menu fetch is not awaited, so Initialize returns while ToolBarMenuItems may
            // still be unset. Only continue-watching and schedule entries that pass the
            // entitlement filter are kept.
            Task.Run(async () =>
            {
                var updatedToolBarMenuItems = await Mvx.Resolve<IZenvimexAPIService>().FetchMenuItems(MenuLocation.PAGE);
                ToolBarMenuItems = updatedToolBarMenuItems.FilterByEntitlements().Where((arg) => arg.MenuItemId == MenuItemIdentifier.CONTINUE_WATCHING || arg.MenuItemId == MenuItemIdentifier.SCHEDULE).ToList();
            });

            return base.Initialize();
        }


        /// <summary>
        /// Each update opens another synopsis on top of the current one rather than replacing it.
        /// </summary>
        public override void Update(Dictionary<string, string> properties)
        {
            AddSynopsis(properties);
        }

        //------------------------------------------------------------------------------------------------

        public override async Task<bool> HandleBack()
        {
            // The first synopsis is never popped; returning false leaves the back action to the
            // caller.
            if(_synopsisStack.Count > 1){
                return await PopSynopsis();
            }
            return false;
        }

        //------------------------------------------------------------------------------------------------

        private void AddSynopsis(IDictionary<string, string> props)
        {
            // Missing keys fall back to these defaults, so an entry is pushed even when props
            // lacks every key.
            _synopsisStack.Push(new SynopsisHistoryItem()
            {
                Id = props.SafeGet("id", ""),
                Provider = props.SafeGet("provider", "SWITCH"),
                IsLiveEvent = props.SafeGet("isLiveEvent", "False"),
                SearchQueryId = props.SafeGet("searchQueryId", ""),
                ShowId = props.SafeGet("showId", "")  // Required to check if subscribed to Show for Rewind
            });

            SynopsisDeckPropertyChangedEventArgs args = new SynopsisDeckPropertyChangedEventArgs("SynopsisViewModelBuffer");
            // The check uses the list count before the push, so with limit 5 the fifth synopsis
            // still gets a new view model.
            if (_synopsisVMBuffer.Count < ViewBufferLimit)
            {
                var svm = new SynopsisViewModel(Mvx.Resolve<IZenvimexAPIService>(), 
                                                Mvx.Resolve<IFlowFactory>(), 
                                                Mvx.Resolve<IFormattedTextFactory>(),
                                                Mvx.Resolve<IZenvimexAuthenticationSession>(),
                                                Mvx.Resolve<IZenvimexContentDiscoveryAPIService>(),
                                                Mvx.Resolve<IContinueWatchingService>(),
                                                Mvx.Resolve<IAppCopySetter>(),
                                                Mvx.Resolve<IMvxMessenger>(),
                                                Mvx.Resolve<IUserCatalogService>(),
                                                Mvx.Resolve<IMediaService>());

                svm.DidAssociateWithParentViewModel(this);
                _synopsisVMBuffer.Add(svm);
                svm.LoadData(props);

                args.ChangeHint = SynopsisDeckPropertyChangeHint.APPEND;
                // Old and new index are both the appended slot, as nothing moves.
                args.OldIndex = args.NewIndex = _synopsisVMBuffer.Count - 1;
            } 
            else 
            {
                // Example with limit 5: the list is full at indices 0 to 4, so the view model at 1
                // is removed, reloaded with the new props and appended at 4. The event reports a
                // move from 1 to 4.
                var svm = _synopsisVMBuffer[ViewReuseStartIndex];
                _synopsisVMBuffer.Remove(svm);

                svm.Update((Dictionary<string, string>)props);

                /*
                    NOTE : Refresh of content is async,
                    THEREFORE for FIRST is LAST
                        data will be refreshed as UI transition to page
                    OTHERWISE
                        Data will be refreshed as soon as page leaves
                        e.g. from 1-2 -> last page
                */

                _synopsisVMBuffer.Add(svm);

                args.ChangeHint = SynopsisDeckPropertyChangeHint.FIRST_TO_LAST;
                args.OldIndex = ViewReuseStartIndex;
                args.NewIndex = _synopsisVMBuffer.Count - 1;
            }

            RaisePropertyChanged(args);
        }


        private async Task<bool> PopSynopsis()
        {
            _synopsisStack.Pop();

            SynopsisDeckPropertyChangedEventArgs args = new SynopsisDeckPropertyChangedEventArgs("SynopsisViewModelBuffer");
            // The count is taken after the pop. Below the limit the list holds one view model per
            // entry plus the popped one, so the last one is simply dropped.
            if (_synopsisStack.Count < ViewBufferLimit)
            {
                var index = _synopsisVMBuffer.Count - 1;

                _synopsisVMBuffer[index].Finalize();
                _synopsisVMBuffer.RemoveAt(index);

                args.ChangeHint = SynopsisDeckPropertyChangeHint.REMOVE;
                args.OldIndex = args.NewIndex = index;
            }
            else
            {
                var index = _synopsisVMBuffer.Count - 1;
                var svm = _synopsisVMBuffer[index];

                svm.Finalize();
                _synopsisVMBuffer.Remove(svm);

                var props = new Dictionary<string, string>();
                // ToArray lists the stack top first. With limit 5, index 3 is the entry just below
                // those still shown in slots 2 to 4, so this view model is reinserted at slot 1
                // for it.
                var props2 = _synopsisStack.ToArray()[ViewBufferLimit - 1 - ViewReuseStartIndex];
                props["id"] = props2.Id;
                // The provider is written under "provider", the key AddSynopsis reads it from.
                // ShowId is carried over as well.
                props["provider"] = props2.Provider;
                props["showId"] = props2.ShowId;
                props["isLiveEvent"] = props2.IsLiveEvent;
                props["searchQueryId"] = props2.SearchQueryId;
                Task.Delay(250)                                // NOTE : This delay has been added to let finalize have time to cancel web service connections off the network thread
                    .ContinueWith((Task) => { svm.Update(props); });  // Prevents exception being thrown and visual artefact
                                                                      // in the UI due to network connection being closed

                _synopsisVMBuffer.Insert(ViewReuseStartIndex, svm);

                // Example with limit 5: the view model leaves index 4 and is inserted at index 1,
                // so the event reports a move from 4 to 1.
                args.ChangeHint = SynopsisDeckPropertyChangeHint.LAST_TO_FIRST;
                args.OldIndex = index;
                args.NewIndex = ViewReuseStartIndex;
            }

            RaisePropertyChanged(args);

            // The pop's result is whatever a listener sets on the event's completion source, so
            // HandleBack does not finish until that is set.
            return await args.TaskCompletionSource.Task;
        }

        //------------------------------------------------------------------------------------------------

        public override async Task Finalize()
        {
            // View models are finalized one at a time in list order before the base class.
            foreach (var svm in _synopsisVMBuffer)
                await svm.Finalize();

            await base.Finalize();
        }
    }
}
