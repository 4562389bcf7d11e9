/*
 * Initialize reads the upgrade address and version from the navigation parameters and registers
 * three copy ids. When ApplyAsync hands back the copy, it fills in the title, the message and a
 * single positive option. Choosing that option opens the address through IExternalUrlService if
 * one can be resolved. Back and close do nothing, so the prompt cannot be left.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// The screen that blocks an outdated app. It takes the navigation parameters "upgradeUrl"
    /// and "upgradeVersion"; its one option opens the upgrade address outside the app. It cannot
    /// be dismissed.
    /// </summary>
    public class ForceUpdateViewModel : PromptViewModel
    {
        /// <summary>
        /// FlowName returns this value, which names this prompt's flow.
        /// </summary>
        public const string FORCE_UPDATE_FLOW_NAME = "FORCEUPDATEFLOW";

        private readonly IAppCopySetter _copySetter;
        private string _upgradeUrl;
        private string _upgradeVersion;

        public ForceUpdateViewModel(IAppCopySetter copySetter)
        {
            _copySetter = copySetter;
        }

        public string UpgradeUrl
        {
            get { return _upgradeUrl; }
            private set { SetProperty(ref _upgradeUrl, value); }
        }

        public string UpgradeVersion
        {
            get { return _upgradeVersion; }
            private set { SetProperty(ref _upgradeVersion, value); }
        }

        public override string FlowName()
        {
            return FORCE_UPDATE_FLOW_NAME;
        }

        public override Task Initialize()
        {
            // The address arrives URL-encoded in the parameters, so it is decoded once here. A
            // missing parameter becomes an empty string, and then choosing the option opens
            // nothing.
            UpgradeUrl = WebUtility.UrlDecode(GetParameterBundleValueForKey("upgradeUrl", ""));
            UpgradeVersion = GetParameterBundleValueForKey("upgradeVersion", "");

            _copySetter.RegisterCopy(ZenvimexAppCopy.COPY_UPDATE_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.COPY_UPDATE_MESSAGE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.COPY_UPDATE_OK);
            // The callback fills in properties as the copy arrives, matching each item by its Id.
            // Items with any other Id are ignored.
            _copySetter.ApplyAsync(formattedItems =>
            {
                foreach (var item in formattedItems)
                {
                    if (item.Id == ZenvimexAppCopy.COPY_UPDATE_TITLE)
                    {
                        Title = item;
                    }
                    else if (item.Id == ZenvimexAppCopy.COPY_UPDATE_MESSAGE)
                    {
                        // The copy may name the version to update to.
                        Message = string.IsNullOrEmpty(UpgradeVersion) ? item : item.WithCopyParams(UpgradeVersion);
                    }
                    else if (item.Id == ZenvimexAppCopy.COPY_UPDATE_OK)
                    {
                        // The option list is replaced with a single positive option at index 0,
                        // whose title comes from the OK copy.
                        Selections = new List<Selection<IPromptOption>>
                        {
                            new Selection<IPromptOption>
                            {
                                Title = item,
                                Identifier = new PromptOption { Index = 0, Prompt = item.ToString(), Style = PromptStyle.Positive }
                            }
                        };
                    }
                }
            });

            return base.Initialize();
        }

        /// <summary>
        /// Opens the upgrade address; the screen stays, since the app may not be used as it is.
        /// </summary>
        protected override void ExecuteSelectionCommand(Selection<IPromptOption> selection)
        {
            // The selection is recorded before the address is checked, so it is kept even when
            // there is no address to open.
            SelectedSelection = selection;
            if (string.IsNullOrEmpty(UpgradeUrl))
            {
                return;
            }

            IExternalUrlService urlService;
            // When no URL service is registered, nothing opens and no error is raised.
            if (Mvx.TryResolve<IExternalUrlService>(out urlService))
            {
                urlService.OpenUrl(UpgradeUrl);
            }
        }

        /// <summary>
        /// Empty bodies keep the back and close commands from dismissing the screen.
        /// </summary>
        protected override void BackCommandExecute()
        {
        }

        protected override void CloseCommandExecute()
        {
        }
    }
}
