/*
 * Shows the terms and conditions as a dialog with accept and decline buttons, and turns the button
 * press into a flow result. The base class loads the title and the terms text. This class adds the
 * two button titles from app copy and two commands that both go through Answer. A flow that wants
 * the answer reads TermsConditionsCompletionSource, which creates the source on first read, and
 * awaits its task. Reset cancels any pending answer and starts a new source, so the dialog can be
 * asked again.
 */
using Zenvimex.API.Authentication;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Authentication;
using System.Threading.Tasks;

namespace Zenvimex.Core
{

    public class DialogTermsConditionsViewModel : BaseTermsConditionsViewModel, IPhxDialogViewModel
    {
        
        #region ObservableProperties
        #region PositiveButton Members

        /// <summary>
        /// The button titles arrive from the copy callback in the constructor and stay null until
        /// then.
        /// </summary>
        private IFormattedText _negativeButtonTitle;
        private IFormattedText _positiveButtonTitle;
        private MvxCommand _negativeCommand;
        private MvxCommand _positiveCommand;

        #endregion


        #endregion

        #region PhxProperties
        #region TermsConditions Members

        public IFormattedText NegativeButtonTitle
        {
            get { return this._negativeButtonTitle; }
            set
            {
                SetProperty(ref _negativeButtonTitle, value);
            }
        }

        public IFormattedText PositiveButtonTitle
        {
            get { return this._positiveButtonTitle; }
            set
            {
                SetProperty(ref _positiveButtonTitle, value);
            }
        }

        /// <summary>
        /// Created once on first read and then cached, so bindings always get the same command
        /// instance. A press reports false through Answer.
        /// </summary>
        public MvxCommand NegativeCommand
        {
            get
            {
                return _negativeCommand ??
                    (_negativeCommand = new MvxCommand(() =>
                    {
                        Answer(false);
                    }));
            }
        }

        /// <summary>
        /// Created once on first read and then cached. A press reports true through Answer.
        /// </summary>
        public MvxCommand PositiveCommand
        {
            get
            {
                return _positiveCommand ??
                    (_positiveCommand = new MvxCommand(() =>
                    {
                        Answer(true);
                    }));
            }
        }

        #endregion
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Registers the two button-title keys on a setter resolved from the Mvx container, not on
        /// the copySetter argument. The callback matches results by Id and ignores items with any
        /// other Id.
        /// </summary>
        public DialogTermsConditionsViewModel(IZenvimexAPIService apiService, IAppCopySetter copySetter) :
            base(apiService, copySetter)
        {
            // Set other copy
            var copyGetter = Mvx.Resolve<IAppCopySetter>();

            #region CopySetting

            // Positive button title
            copyGetter.RegisterCopy(ZenvimexAppCopy.TC_POSITIVE_ACTION);

            // Negative button title
            copyGetter.RegisterCopy(ZenvimexAppCopy.TC_NEGATIVE_ACTION);

            // Apply all the copy setting in one go
            copyGetter.ApplyAsync((formattedItems) =>
            {
                //  run through the list 
                foreach (var formattedText in formattedItems)
                {
                    if (formattedText.Id == ZenvimexAppCopy.TC_POSITIVE_ACTION)
                    {
                        PositiveButtonTitle = formattedText;
                    }
                    else if (formattedText.Id == ZenvimexAppCopy.TC_NEGATIVE_ACTION)
                    {
                        NegativeButtonTitle = formattedText;
                    }
                }
            });
            #endregion
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Stays null until TermsConditionsCompletionSource or Reset is first used. Answer relies
        /// on that null to tell the case with no waiting flow apart from a flow that is waiting.
        /// </summary>
        private TaskCompletionSource<IFlowReceipt> _termsConditionsCompletionSource;
        public TaskCompletionSource<IFlowReceipt> TermsConditionsCompletionSource
        {
            get
            {
                if (_termsConditionsCompletionSource == null)
                {
                    _termsConditionsCompletionSource = new TaskCompletionSource<IFlowReceipt>();
                }
                return _termsConditionsCompletionSource;
            }
        }

        /// <summary>
        /// Cancels a request that has not been answered; TrySetCanceled has no effect if the
        /// request already completed. It always leaves a fresh, pending source, so after Reset,
        /// Answer completes the flow instead of closing the dialog.
        /// </summary>
        public void Reset()
        {
            if (_termsConditionsCompletionSource != null)
            {
                _termsConditionsCompletionSource.TrySetCanceled();
            }
            _termsConditionsCompletionSource = new TaskCompletionSource<IFlowReceipt>();
        }
        #endregion

        /// <summary>
        /// Completes the receipt TC for the flow that asked for the answer
        /// (TermsConditionsCompletionSource), which closes the dialog; TrySetResult means only the
        /// first button press counts until Reset is called. With no flow asking (the terms opened
        /// from a prompt's footer), the answer closes the dialog.
        /// </summary>
        void Answer(bool accepted)
        {
            if (_termsConditionsCompletionSource == null)
            {
                CloseSelf();
                return;
            }
            _termsConditionsCompletionSource.TrySetResult(new FlowReceipt("TC", accepted));
        }

        /// <summary>
        /// Left empty, so the base close command takes no action for this dialog.
        /// </summary>
        protected override void CloseCommandExecute()
        {            
        }
    }
}
