using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;
using Zenvimex.API.Authentication;
using Zenvimex.Core.ViewModels;

namespace Zenvimex.Core
{
    /// <summary>
    /// The "offline" screen. It completes its flow once the connection is confirmed: by the retry
    /// option, the retry command, or (with AutoRecover) as soon as the connection comes back. A
    /// retry checks that the headend answers with a live setup bundle, not only that the device
    /// has a network.
    /// </summary>
    public class OfflineViewModel : DialogSelectionViewModel<IPromptOption>
    {
        public const string OFFLINE_FLOW_NAME = "OFFLINEFLOW";

        protected readonly IAppCopySetter _copySetter;
        protected readonly IPlatformProperties _platformProperties;
        protected readonly IZenvimexAPIService _apiService;
        protected readonly IZenvimexAuthenticationSession _authSession;

        /// <summary>
        /// The connection when the screen was created.
        /// </summary>
        protected readonly ConnectionType _initialConnectionType;

        private readonly object _confirmGate = new object();
        private bool _confirming;
        private bool _subscribed;
        private bool _autoRecover;
        private MvxCommand _forceConnectionRetryCommand;

        public OfflineViewModel(IAppCopySetter copySetter, IPlatformProperties platformProperties, IZenvimexAPIService apiService, IZenvimexAuthenticationSession authSession)
        {
            _copySetter = copySetter;
            _platformProperties = platformProperties;
            _apiService = apiService;
            _authSession = authSession;
            _initialConnectionType = platformProperties.ConnectionType;
            _autoRecover = true;

            // The offline screen is the one screen that is meant to be shown offline.
            SupportsOffline = true;

            _platformProperties.onConnectionChanged += HandleConnectionChanged;
            _subscribed = true;

            _copySetter.RegisterCopy(ZenvimexAppCopy.COPY_OFFLINE_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.COPY_OFFLINE_MESSAGE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.COPY_OFFLINE_OK);
            _copySetter.RegisterCopy(ZenvimexAppCopy.COPY_OFFLINE_ACTION);
            // The options are built once the copy is there, since they read it with GetCopy.
            _copySetter.ApplyAsync(formattedItems =>
            {
                foreach (var item in formattedItems)
                {
                    if (item.Id == ZenvimexAppCopy.COPY_OFFLINE_TITLE)
                    {
                        Title = item;
                    }
                    else if (item.Id == ZenvimexAppCopy.COPY_OFFLINE_MESSAGE)
                    {
                        Message = item;
                    }
                }
                LoadOfflineSelections();
            });
        }

        public override string FlowName()
        {
            return OFFLINE_FLOW_NAME;
        }

        /// <summary>
        /// True ends the flow by itself as soon as there is a connection, including when it is
        /// set while connected.
        /// </summary>
        public bool AutoRecover
        {
            get { return _autoRecover; }
            set
            {
                _autoRecover = value;
                RaisePropertyChanged(() => AutoRecover);
                if (_autoRecover && IsConnected(_platformProperties.ConnectionType))
                {
                    AutoRecoverOnConnectionChange();
                }
            }
        }

        /// <summary>
        /// Checks the connection again, as the retry option does.
        /// </summary>
        public MvxCommand ForceConnectionRetryCommand
        {
            get { return _forceConnectionRetryCommand ?? (_forceConnectionRetryCommand = new MvxCommand(TryConfirmConnection)); }
        }

        /// <summary>
        /// The options of the screen; index 0 retries.
        /// </summary>
        protected virtual void LoadOfflineSelections()
        {
            var retry = _copySetter.GetCopy(ZenvimexAppCopy.COPY_OFFLINE_OK);
            Selections = new List<Selection<IPromptOption>>
            {
                new Selection<IPromptOption>
                {
                    Title = retry,
                    Identifier = new PromptOption { Index = 0, Prompt = retry != null ? retry.ToString() : "Retry", Style = PromptStyle.Positive }
                }
            };
        }

        protected override void ExecuteSelectionCommand(Selection<IPromptOption> selection)
        {
            if (selection != null && selection.Identifier != null && selection.Identifier.Index == 0)
            {
                TryConfirmConnection();
            }
        }

        protected virtual void OnConnectionChanged(OnConnectionTypeChangedEventArgs e)
        {
            if (AutoRecover && IsConnected(e.NewConnectionType))
            {
                AutoRecoverOnConnectionChange();
            }
        }

        /// <summary>
        /// Ends the flow once the headend confirms the connection.
        /// </summary>
        protected void AutoRecoverOnConnectionChange()
        {
            TryConfirmConnection();
        }

        /// <summary>
        /// Starts a connection check unless one is running; it does not wait for the result.
        /// </summary>
        protected void TryConfirmConnection()
        {
            Task.Run(async () =>
            {
                try
                {
                    await ConfirmConnectionAsync();
                }
                catch (Exception)
                {
                    LoadingState = LoadingState.Unloaded;
                }
            });
        }

        /// <summary>
        /// Shows the loading state while the setup bundle is fetched; a live bundle over a
        /// connection completes the flow successfully, anything else keeps the screen.
        /// </summary>
        protected async Task<bool> ConfirmConnectionAsync()
        {
            lock (_confirmGate)
            {
                if (_confirming || FlowCompletionSource.Task.IsCompleted)
                {
                    return false;
                }
                _confirming = true;
            }

            try
            {
                LoadingState = LoadingState.Loading;

                var connected = IsConnected(_platformProperties.ConnectionType);
                if (connected)
                {
                    var bundle = await _apiService.FetchSetupBundleAsync();
                    connected = bundle != null && bundle.UsingFallback != true;
                }

                if (connected)
                {
                    FlowCompletionSource.TrySetResult(new FlowReceipt(FlowName(), true));
                }
                else
                {
                    LoadingState = LoadingState.Unloaded;
                }
                return connected;
            }
            finally
            {
                lock (_confirmGate)
                {
                    _confirming = false;
                }
            }
        }

        protected override void ViewVisibilityChanged(bool becameVisible)
        {
            base.ViewVisibilityChanged(becameVisible);

            // Coming back to the screen with a connection is the moment to recover.
            if (becameVisible && AutoRecover && IsConnected(_platformProperties.ConnectionType))
            {
                AutoRecoverOnConnectionChange();
            }
        }

        /// <summary>
        /// Stops listening to connection changes.
        /// </summary>
        public virtual void Cleanup()
        {
            if (_subscribed)
            {
                _platformProperties.onConnectionChanged -= HandleConnectionChanged;
                _subscribed = false;
            }
        }

        public override async Task Finalize()
        {
            Cleanup();
            await base.Finalize();
        }

        protected static bool IsConnected(ConnectionType connectionType)
        {
            return connectionType != ConnectionType.None
                && connectionType != ConnectionType.Down
                && connectionType != ConnectionType.Offline;
        }

        private void HandleConnectionChanged(object sender, OnConnectionTypeChangedEventArgs e)
        {
            OnConnectionChanged(e);
        }
    }
}
