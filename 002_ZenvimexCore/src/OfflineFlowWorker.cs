using System;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using Phoenix.Core;
using System.Threading.Tasks;
using MvvmCross.Plugins.Messenger;

namespace Zenvimex.Core
{
    public class OfflineFlowWorker : BaseFlowWorker, IOfflineFlowWorker
    {
        IPhxNavigationService _navigationService;
        readonly IPlatformProperties _platformProperties;
        bool _autoRecover;

        public OfflineFlowWorker(IPhxNavigationService navigationService, IPlatformProperties platformProperties)
        {
            this._navigationService = navigationService;
            _platformProperties = platformProperties;
            this._autoRecover = true;
        }

        public IOfflineFlowWorker WithAutoRecover(bool autoRecover)
        {
            this._autoRecover = autoRecover;
            return this;
        }

        public async override Task<IFlowReceipt> ExecuteAsync()
        {
            // With auto-recover on and a connection present, the flow finishes at once without
            // showing the offline screen.
            if(this._autoRecover && this._platformProperties.ConnectionType != ConnectionType.None)
                return await Task.FromResult(new FlowReceipt("OFFLINEFLOW", true));
            
            return await ExecuteOfflineAsync();
           

        }


        private async Task<IFlowReceipt> ExecuteOfflineAsync()
        {
            IFlowReceipt receipt = new FlowReceipt("OFFLINEFLOW", false);

            var vm = _navigationService.CurrentTopViewModel;
            //If current top view model does not support offline, then we'll display the default
            if (vm?.SupportsOffline != true)
            {
                //Check if we need to close the current deck (allows back if we need to)
                var deck = _navigationService.CurrentDeckViewModel;
                if (deck != null)
                {
                    // A deck marked InvalidateOnNoConnection is closed before the offline screen
                    // opens, so it cannot stay visible with stale data.
                    var connectionAttribute = deck.GetType().GetPhxViewModelConnectionAttribute();
                    if (connectionAttribute != null && connectionAttribute.InvalidateOnNoConnection)
                        await _navigationService.NavigateCloseAsync(_navigationService.CurrentDeckViewModel, false);

                }


                var offlineVM = await _navigationService.NavigateToAsync("offline");
                //assume flow has already gone true at this point (eg duplicate dialog, so don't wait for flow receipt)
                IFlowReceipt ret = receipt;
                // If navigation did not return an OfflineViewModel, for example because an offline
                // screen is already shown, the method does not wait for a receipt.
                if (offlineVM is OfflineViewModel)
                {
                    (offlineVM as OfflineViewModel).AutoRecover = _autoRecover;
                    ret = await(offlineVM as PhxFlowViewModel).FlowCompletionSource.Task;
                    receipt = ret;
                }
            
                // The offline screen is closed here only when the flow did not close itself.
                if (!ret.Finalized) await _navigationService.NavigateCloseAsync(offlineVM, false, false);
                // When the connection is back, pages are told to reload their bundles.
                if (_platformProperties.ConnectionType != ConnectionType.None)
                    Mvx.Resolve<IMvxMessenger>().Publish(new InvalidatePageBundleMessage(this, this) { ChangeOccured = true });
            }
            //The offline flow is already opened, so we'll just wait for the receipt
            else if (vm is OfflineViewModel)
            {
                receipt = await ((vm as OfflineViewModel) as PhxFlowViewModel).FlowCompletionSource.Task;
            }


            // The receipt returned is the screen's own receipt when one was awaited, otherwise the
            // initial unsuccessful one.
            return await Task.FromResult(receipt);
        }
    }
}
