/*
 * Shows a selectable prompt dialog and reports which option the user picked. ExecuteAsync plays
 * the entry sound if one is set. It navigates to the path chosen by the navigation selector for
 * the target, or for "prompt" when none is set. It then fills a DialogSelectionViewModel with the
 * options, texts, image and focus, and waits through the inherited timeout race. On success
 * SelectedOption holds the chosen option, otherwise it is null. Unless PreventClose is set, the
 * view is then closed, followed by a fixed delay.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Platform;
using System.Threading.Tasks;
using Zenvimex.API;
using Phoenix.Core;
using Zenvimex.Core.ViewModels;

namespace Zenvimex.Core
{
	public class PromptFlowWorker : DialogFlowWorker, IPromptFlowWorker
    {
	    #region Dependency Objects
            protected readonly IPhxNavigationService _navigationService;
	        protected readonly IZenvimexAPIService _APIService;
            protected readonly IPhxNavigationSelector _navigationSelector;
		    protected readonly IPhxSoundEffectPlayer _soundEffectPlayer;
	    #endregion
        /// <summary>
        /// Bit flags of NavigationOption; zero leaves the prompt view model's own button choices
        /// untouched.
        /// </summary>
        private int _navigationOptions;
        /// <summary>
        /// Passed unchanged to the view model as FocusOption; zero unless WithFocusOption sets it.
        /// </summary>
        private int _focusOption;
        
        public IPromptOption SelectedOption { get; protected set; }
		protected List<IPromptOption> Options { get; set; }

		public string ImageID { get; set;}

		/// <summary>
		/// Wrapped in a ZenvimexImageSource together with ImageID when the prompt image is built.
		/// </summary>
		public int ImageSource { get; set; }

		public PromptFlowWorker(IPhxNavigationService navigationService, IZenvimexAPIService apiservice, 
			IPhxNavigationSelector navigationSelector, IPhxSoundEffectPlayer soundEffectPlayer)
        {
                _navigationService = navigationService;
                _APIService = apiservice;
                _navigationSelector = navigationSelector;
                _soundEffectPlayer = soundEffectPlayer;
                Options = new List<IPromptOption>();
                ImageSource = 1;
                _navigationOptions = 0;
            // The footer button is shown unless WithFooter(false) is called before execution.
            ShowFooter = true;
        }

        public IPromptFlowWorker WithOptionList(List<IPromptOption> options)
        {
            Options = options;
            return this;
        }

		public IPromptFlowWorker WithImageID(string imageID)
		{
			ImageID = imageID;
			return this;
		}

		public IPromptFlowWorker WithImageSource(int source)
		{
			ImageSource = source;
			return this;
		}

	    public IPromptFlowWorker WithNavigationOptions(int options)
	    {
		    _navigationOptions = options;
		    return this;
	    }

        public IPromptFlowWorker WithFocusOption(int focus)
        {
            _focusOption = focus;
            return this;
        }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
		    // Only sound effects ordered above None are played.
		    if (SoundEffect > PhxSoundEffect.None)
		    {
				_soundEffectPlayer.PlaySoundEffect(SoundEffect);
		    }

            // Load the prompt framework
            var viewModel = await _navigationService.NavigateToAsync(_navigationSelector.SelectNavigationPath(this, Target ?? "prompt"), NavigationContext);
            IFlowReceipt receipt;

            /* Basic implementation */
            if (viewModel is DialogSelectionViewModel<IPromptOption>)
            {

				// Recorded weakly so the inherited ViewModel property can reach the prompt while
				// it is open.
				_weakViewModel = new WeakReference(viewModel);

                var promptVM = viewModel as DialogSelectionViewModel<IPromptOption>;

                // Override the navigation criteria on the ViewModel, if not set to Auto
                // NOTE: We will likely be at the first page in a prompt flow so it will go back to the calling modal, be careful!
                var vm = promptVM as PromptViewModel;
                if (vm != null && _navigationOptions > 0)
                {
                    // Each flag is tested on its own. For example, options holding only
                    // ShowExitButton turn the back button override on and the close button
                    // override off.
                    vm.OverrideShowBackButton = ((_navigationOptions & (int)NavigationOption.ShowExitButton) == (int)NavigationOption.ShowExitButton).ToTriStateBool();
                    vm.OverrideShowCloseButton = ((_navigationOptions & (int)NavigationOption.ShowReturnToContentButton) == (int)NavigationOption.ShowReturnToContentButton).ToTriStateBool();
                    vm.Dirty = true;
                }

                promptVM.Selections = GetOptionList();
                promptVM.Title = Title;
                promptVM.Message = Message;
                promptVM.Error = Error;
                promptVM.PromptImageInfo = new ImageInfo { ImageSource = new ZenvimexImageSource(ImageSource), ImageUrl = ImageID };
                promptVM.FooterButtonVisible = ShowFooter;
                promptVM.FocusOption = _focusOption;

				// The cast requires the prompt view model to be a PhxFlowViewModel.
				var completionSource = ((PhxFlowViewModel)viewModel).FlowCompletionSource.Task;

                // With a positive Timeout, an expired wait gives a failed, timed-out receipt, and
                // SelectedOption becomes null.
                receipt = await AwaitWithTimeout(completionSource);

                if (receipt.Success)
                {
                    SelectedOption = promptVM.SelectedSelection.Identifier;
                }
                else
                {
                    SelectedOption = null;
                }
            }

			else
			{
                receipt = new FlowReceipt("PROMPTFLOW", false);
			}


			// Allow others to close the menu, by preventing here
			if (!PreventClose)
			{
				await _navigationService.NavigateCloseAsync(viewModel, false, false, NavigationContext);
                // Callers resume only after this pause, which follows the close.
                await Task.Delay(ZenvimexConstants.NAVIGATION_BACK_DELAY_MS);
            }

            return await Task.FromResult(receipt);

        }

		/// <summary>
		/// Virtual so subclasses can build the rows differently; each option becomes one row, in
		/// list order.
		/// </summary>
		protected virtual List<Selection<IPromptOption>> GetOptionList()
		{
			var selections = new List<Selection<IPromptOption>>();

			foreach (IPromptOption option in Options)
			{
				// A preformatted prompt is used as is; otherwise the plain Prompt string is
				// wrapped in PhxFormattedText. Both branches keep the option's Selected state.
				if (option.FormattedPrompt != null)
				{
					selections.Add(
						new Selection<IPromptOption>
						{
							Title = option.FormattedPrompt,
							Identifier = option,
							Selected = option.Selected
						});
				}
				else
				{
					selections.Add(
						new Selection<IPromptOption>
						{
							Title = new PhxFormattedText(option.Prompt),
							Identifier = option,
							Selected = option.Selected
						});
				}

			}
			return selections;
		}


    }
}
