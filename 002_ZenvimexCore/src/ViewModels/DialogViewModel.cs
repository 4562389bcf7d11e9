/*
 * Provides the base dialog view models. DialogViewModel exposes bindable title, message, error,
 * footer button and prompt image. Its constructor registers the footer button copy with
 * IAppCopySetter and stores the applied text, and its footer command opens the
 * "dialog_terms_conditions" dialog. DialogSelectionViewModel adds a list of choices. Picking one,
 * either directly or by index, records it in SelectedSelection and completes the flow with a
 * successful receipt.
 */
using System;
using System.Collections.Generic;
using Phoenix.Core;
using MvvmCross.Core.ViewModels;
using System.Linq.Expressions;

namespace Zenvimex.Core.ViewModels
{
    public class DialogSelectionViewModel<TSelectionType> : DialogViewModel
    {
        MvxCommand<int> _selectIndexCommand;
        /// <summary>
        /// Select command configured to take the index of the selection to pass to the normal 
        /// SelectCommand.
        /// </summary>
        public MvxCommand<int> SelectIndexCommand
        {
            // The index is applied to Selections as it stands when the command runs. An index
            // outside the list throws ArgumentOutOfRangeException, and a null list throws
            // NullReferenceException.
            get { return _selectIndexCommand ?? (_selectIndexCommand = new MvxCommand<int>(index => ExecuteSelectionCommand(Selections[index]))); }
        }

        MvxCommand<Selection<TSelectionType>> _selectCommand;
        /// <summary>
        /// Command to record the choice and close the dialog
        /// </summary>
        public MvxCommand<Selection<TSelectionType>> SelectCommand
        {
            get { return _selectCommand ?? (_selectCommand = new MvxCommand<Selection<TSelectionType>>(ExecuteSelectionCommand)); }
        }

        List<Selection<TSelectionType>> _selections;
        public List<Selection<TSelectionType>> Selections
        {
            get { return _selections; }
            set
            {
                _selections = value;
                RaisePropertyChanged(() => Selections);
            }
        }

        bool _selectionLock;
        public bool SelectionLock
        {
            get { return _selectionLock; }
            set
            {
                _selectionLock = value;
                RaisePropertyChanged(() => SelectionLock);
            }
        }

        int _focusOption;
        public int FocusOption
        {
            get { return _focusOption; }
            set
            {
                // SetProperty raises PropertyChanged only when the new value differs from the
                // current one.
                this.SetProperty(ref _focusOption, value);
            }
        }

        /// <summary>
        /// Has no change notification. Read it after the flow result arrives.
        /// </summary>
        public Selection<TSelectionType> SelectedSelection { get; set; }

        public override string FlowName()
        {
            return "BASEFLOW";
        }

        /// <summary>
        /// SelectedSelection is assigned before the receipt is set, so it is already in place when
        /// the flow result is handed back. A later selection still overwrites SelectedSelection.
        /// </summary>
        protected virtual void ExecuteSelectionCommand( Selection<TSelectionType> selection )
        {
            SelectedSelection = selection;
            this.FlowCompletionSource.TrySetResult(new FlowReceipt(FlowName(), true));
        }

    }

	/// <summary>
    /// The view model for the Dialog Base class.
    /// </summary>
    public class DialogViewModel : PhxFlowViewModel, IPhxDialogViewModel
    {
        protected IAppCopySetter CopySetter { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The dialog title.
        /// </value>
        public IFormattedText Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The dialog message.
        /// </value>
        public IFormattedText Message
        {
            get { return _message; }
            set
            {
                // The handler is moved from the old message to the new one, so only the current
                // message stays subscribed. Finalize removes the last subscription.
                if (_message != null)
                {
                    _message.OnClickableRegionSelected -= HandleClickableRegionSelected;
                }
                _message = value;
                if (_message != null)
                {
                    _message.OnClickableRegionSelected += HandleClickableRegionSelected;
                }
                RaisePropertyChanged(() => Message);
            }
        }

        /// <summary>
        /// Gets or sets the error.
        /// </summary>
        /// <value>
        /// The dialog error.
        /// </value>
        public IFormattedText Error
        {
            get { return _error; }
            set
            {
                _error = value;
                RaisePropertyChanged(() => Error);
            }
        }

        MvxCommand _footerButtonCommand;
        public MvxCommand FooterButtonCommand
        {
            get
            {
                if (_footerButtonCommand == null)
                {
                    _footerButtonCommand = new MvxCommand(FooterCommandExecute);
                }
                return _footerButtonCommand;
            }
        }

        protected IFormattedText _footerButtonTitle;
        public IFormattedText FooterButtonTitle
        {
            get { return _footerButtonTitle; }
            set
            {
                _footerButtonTitle = value;
                RaisePropertyChanged(() => FooterButtonTitle);
            }
        }

        public bool FooterButtonVisible
        {
            get { return _footerButtonVisible; }
            set
            {
                _footerButtonVisible = value;
                RaisePropertyChanged(() => FooterButtonVisible);
            }
        }

        protected bool _footerButtonVisible = true;
        private IFormattedText _title;
        private IFormattedText _message;
        private IFormattedText _error;

        /// <summary>
        /// The footer title arrives through ApplyAsync and is written to the field directly, not
        /// through FooterButtonTitle. No PropertyChanged is raised then, so a view bound earlier
        /// will not see the applied text.
        /// </summary>
        public DialogViewModel()
        {
            var appCopy = MvvmCross.Platform.Mvx.Resolve<IAppCopySetter>();

            appCopy.RegisterCopy(ZenvimexAppCopy.DIALOG_FOOTER_BUTTON_TITLE);

            appCopy.ApplyAsync(formattedItems =>
            {
                foreach (var itm in formattedItems)
                {
                    if (itm.Id == ZenvimexAppCopy.DIALOG_FOOTER_BUTTON_TITLE)
                    {
                        _footerButtonTitle = itm;
                    }
                }
            });
        }

        public override string FlowName()
        {
            return "BASEFLOW";
        }

        void HandleClickableRegionSelected(object sender, string url)
        {
        }

        public override async System.Threading.Tasks.Task Finalize()
        {
            if (_message != null)
            {
                _message.OnClickableRegionSelected -= HandleClickableRegionSelected;
            }

            await base.Finalize();
        }

        public ImageInfo PromptImageInfo
        {
            get { return promptImageInfo; }
            set
            {
                promptImageInfo = value;
                RaisePropertyChanged(() => PromptImageInfo);
            }
        }
        public ImageInfo promptImageInfo;

        protected virtual void FooterCommandExecute()
        {
            // Navigation starts on a thread-pool task and is not awaited, so the command returns
            // before the terms dialog opens. Subclasses override this to change what the footer
            // does.
            System.Threading.Tasks.Task.Run(() =>
            {
                NavigationService.NavigateToAsync("dialog_terms_conditions");
            });
        }
    }
}
