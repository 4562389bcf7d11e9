/*
 * Drives the welcome prompt that asks the user to pick an authentication provider;
 * ProviderInfoViewModel is an empty prompt view model. ProviderViewModel registers its text keys
 * with the copy setter, plus one title key for each available provider. When the copy is applied,
 * it fills the title, message and more-info texts, then builds the provider choices. Each choice
 * carries the provider's Identifier as its index, so the chosen option maps back to a provider.
 * The more-info command shows a sign-up prompt with an image picked for the device form factor.
 */
using Zenvimex.API.Authentication;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Authentication;
using System.Threading.Tasks;

namespace Zenvimex.Core
{
    public class ProviderInfoViewModel : PromptViewModel
    {
        public ProviderInfoViewModel()
        {
        }
    }

    public class ProviderViewModel : PromptViewModel
    {
        // library of services
        private readonly IFlowFactory _flowFactory;
        private readonly IZenvimexAuthenticationProviderFactory _providerFactory;
        private readonly IZenvimexAPIService _apiService;

        #region ObservableProperties

        #region MoreInfo

        private MvxCommand _moreInfoCommand;
        private IFormattedText _moreInfoButtonTitle;
        private IFormattedText _moreInfoLabelTitle;

        #endregion

        #endregion

        #region ObservableCommands

        #region MoreInfo

        /// <summary>
        /// Created once and cached. The handler starts MoreInfoCommandExecute without awaiting it,
        /// so the command returns before the sign-up prompt closes.
        /// </summary>
        public MvxCommand MoreInfoCommand => _moreInfoCommand ??
                                             (_moreInfoCommand = new MvxCommand(async () =>
                                             {
                                                 MoreInfoCommandExecute();
                                             }));

        /// <summary>
        /// Unlike SetProperty, this setter raises a change notification on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public IFormattedText MoreInfoButtonTitle
        {
            get { return this._moreInfoButtonTitle; }
            set
            {
                this._moreInfoButtonTitle = value;
                this.RaisePropertyChanged(() => this.MoreInfoButtonTitle);
            }
        }

        public IFormattedText MoreInfoLabelTitle
        {
            get { return this._moreInfoLabelTitle; }
            set
            {
                this._moreInfoLabelTitle = value;
                this.RaisePropertyChanged(() => this.MoreInfoLabelTitle);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// All registration must come before ApplyAsync, because the callback calls GetOptionList,
        /// which reads each provider title with GetCopy. SIGNUP_TITLE and SIGNUP_TEXT are ignored
        /// by the callback and are read later by MoreInfoCommandExecute.
        /// </summary>
        public ProviderViewModel(IFlowFactory flowFactory, 
            IAppCopySetter copySetter,
            IZenvimexAuthenticationProviderFactory providerFactory, 
            IZenvimexAPIService apiService)
        {
            _flowFactory = flowFactory;
            _providerFactory = providerFactory;
            _apiService = apiService;

            #region CopySetting
            CopySetter = copySetter;

            // Request Title
            CopySetter.RegisterCopy(ZenvimexAppCopy.LOGIN_WELCOME_PROVIDER_TITLE_TEXT);
            CopySetter.RegisterCopy(ZenvimexAppCopy.LOGIN_WELCOME_PROVIDER_MESSAGE_TEXT);


            // Extra text for non-subscribers 

            CopySetter.RegisterCopy(ZenvimexAppCopy.LOGIN_WELCOME_NONUSER_TEXT);
            CopySetter.RegisterCopy(ZenvimexAppCopy.LOGIN_WELCOME_SIGNUP_TEXT_UPPER);
            CopySetter.RegisterCopy(ZenvimexAppCopy.SIGNUP_TITLE);
            CopySetter.RegisterCopy(ZenvimexAppCopy.SIGNUP_TEXT);


            // apply all the copy settings in one go, including any selection lists
            foreach (var provider in providerFactory.AvailableProviders)
            {
                CopySetter.RegisterCopy(ZenvimexAppCopy.LOGIN_PROVIDER_TITLE(provider.Identifier));
            }

            CopySetter.ApplyAsync((formattedItems) =>
            {
                //  run through the list 
                foreach (var formattedText in formattedItems)
                {
                    if (formattedText.Id == ZenvimexAppCopy.LOGIN_WELCOME_PROVIDER_TITLE_TEXT)
                    {
                        Title = formattedText;
                    }
                    else if (formattedText.Id == ZenvimexAppCopy.LOGIN_WELCOME_PROVIDER_MESSAGE_TEXT)
                    {
                        Message = formattedText;
                    }
                    else if (formattedText.Id == ZenvimexAppCopy.LOGIN_WELCOME_NONUSER_TEXT)
                    {
                        MoreInfoButtonTitle = formattedText;
                    }
                    else if (formattedText.Id == ZenvimexAppCopy.LOGIN_WELCOME_SIGNUP_TEXT_UPPER)
                    {
                        MoreInfoLabelTitle = formattedText;
                    }
                   
                }
                // Selections is built after the loop, once the applied copy can be read through
                // GetCopy.
                Selections = GetOptionList();
            });
            #endregion

            // Unlike the other texts, this title is a fixed literal and not taken from app copy.
            FooterButtonTitle = new PhxFormattedText("Terms and Conditions");
        }

        public override string FlowName()
        {
            return "PROVIDERFLOW";
        }

        /// <summary>
        /// Builds one option per available provider, in the factory's order. The prompt text and
        /// Title both come from that provider's title copy. Index holds the provider Identifier
        /// converted to int; for example, an Identifier that converts to 2 gives Index 2.
        /// </summary>
        private System.Collections.Generic.List<Selection<IPromptOption>> GetOptionList()
        {
            var optionsList = new System.Collections.Generic.List<Selection<IPromptOption>>();
            foreach (var provider in _providerFactory.AvailableProviders)
            {
                var titleCopy = CopySetter.GetCopy(ZenvimexAppCopy.LOGIN_PROVIDER_TITLE(provider.Identifier));
                optionsList.Add(
                    new Selection<IPromptOption>()
                    {
                        Identifier = new PromptOption
                        {
                            Prompt = titleCopy.StringValue,
                            Index = (int)(provider as IZenvimexAuthenticationProvider).Identifier,
                            Style = PromptStyle.Default
                        },
                        Title = titleCopy
                    });
            }
            return optionsList;
        }

        async Task MoreInfoCommandExecute()
        {
            // The cast yields null if the bundle is not an IZenvimexSetupBundle, and the image
            // lookup would then throw.
            var setupBundle = await _apiService.FetchSetupBundleAsync() as IZenvimexSetupBundle;

            // select the image as appropriate for the device
            string imageId = string.Empty;
            // Only Handset picks the phone image; every other form factor gets the tablet image.
            if (Mvx.Resolve<Phoenix.Core.IPlatformProperties>().DeviceFormFactor == Phoenix.Core.FormFactor.Handset)
            {
                imageId = setupBundle.PhoneSignUpImageId;
            }
            else
            {
                imageId = setupBundle.TabletSignUpImageId;
            }

            // show a modal dialog with the sign up info            
            // pop a dialog with a message and a button
            await _flowFactory.ResolveFlowWorker<IPromptFlowWorker>()
                                              .WithOptionList(PromptOption.OkList())
                                              .WithImageID(imageId)
                                              .WithTitle(CopySetter.GetCopy(ZenvimexAppCopy.SIGNUP_TITLE))
                                              .WithMessage(CopySetter.GetCopy(ZenvimexAppCopy.SIGNUP_TEXT))
                                              .WithTarget("provider_info")
                                              .WithNavigationContext(NavigationContext).ExecuteAsync();
        }
    }
}
