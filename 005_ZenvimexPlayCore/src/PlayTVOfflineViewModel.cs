/*
 * An offline screen that adds a way to stop automatic recovery, a single OK option, and handling
 * for four selection indexes. When the connection changes to anything other than None, recovery
 * runs if AutoRecover is still on or if the screen started with no connection.
 * PreventAutoRecoverCommand turns AutoRecover off. Chosen selections reach
 * ExecuteSelectionCommand, which acts on their index.
 */
using System.Collections.Generic;
using Zenvimex.API.Authentication;
using Zenvimex.Core;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform;
using Phoenix.Core;

namespace Zenvimex.Play.Core
{
    public class PlayTVOfflineViewModel : OfflineViewModel
    {
        private MvxCommand _preventAutoRecoverCommand;
        public MvxCommand PreventAutoRecoverCommand
        {
            get
            {
                return _preventAutoRecoverCommand ??
                       (_preventAutoRecoverCommand = new MvxCommand(PreventAutoRecoverCommandExecute));
            }
        }


        protected readonly IMvxMessenger _messenger;

        public PlayTVOfflineViewModel(IAppCopySetter copySetter, IPlatformProperties platformProperties, IZenvimexAPIService apiService, IZenvimexAuthenticationSession authSession, IMvxMessenger messenger) : base(copySetter, platformProperties, apiService, authSession)
        {
            _messenger = messenger;
        }

        private void PreventAutoRecoverCommandExecute()
        {
            AutoRecover = false;
        }

        protected override void OnConnectionChanged(OnConnectionTypeChangedEventArgs e)
        {
            // && binds before ||, so this reads: the new type is not None and (AutoRecover is on
            // or the initial type was None). A screen opened offline therefore recovers on the
            // first connection even after auto recovery was turned off.
            if (e.NewConnectionType != ConnectionType.None && AutoRecover || e.NewConnectionType != ConnectionType.None && _initialConnectionType == ConnectionType.None)
            {
                AutoRecoverOnConnectionChange();
            }
        }

        protected override void LoadOfflineSelections()
        {
            // Only the OK option, with index 0, is offered here.
            Selections = new List<Selection<IPromptOption>>
            {
                new Selection<IPromptOption>
                {
                    Title = _copySetter.GetCopy("OfflineOK"),
                    Identifier = new PromptOption{Index = 0}
                }
            };
        }

        protected override void ExecuteSelectionCommand(Selection<IPromptOption> selection)
        {
            // Index 0 confirms the connection, 1 launches the system settings app, 2 navigates to
            // "apps", and 3 publishes CloseMessage; any other index does nothing.
            if (selection.Identifier.Index == 0)
            {
                ConfirmConnectionAsync();
            }
            else if (selection.Identifier.Index == 1)
            {
                Mvx.Resolve<ILauncherAppService>().LaunchApp(new AppAsset { Id = "android.settings.SETTINGS", LoadId = null });
            }
            else if (selection.Identifier.Index == 2)
            {
                NavigationService.NavigateToAsync("apps");
            }
            else if (selection.Identifier.Index == 3)
            {
                _messenger.Publish(new CloseMessage(this));
            }
        }
    }
}
