/*
 * Backs a parental-controls screen whose state lives in the authentication session. The
 * constructor registers copy ids in the background, routes the applied texts into display
 * properties by id, and then builds the classification rows. Commands toggle controls on and off,
 * move the allowed level up or down from a tapped row, change the parental PIN, or unlock the
 * screen with a PIN (or run the initial parental setup when none exists). After each successful
 * level change the row list is rebuilt from the session, so the session's ParentalLevel and
 * IsParentalControlEnabled are the only source the rows and ParentalControlEnabled read.
 */
using System;
using Phoenix.Core;
using Zenvimex.API;
using Zenvimex.Core;
using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;
using Zenvimex.API.Authentication;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Zenvimex.Go.Core
{
    public class ParentalViewModel : PhxViewModel
    {
        

        /// <summary>
        /// Source of truth for whether controls are on, the current ParentalLevel, and whether a
        /// parental PIN has been set; this view model caches none of these.
        /// </summary>
        readonly IZenvimexAuthenticationSession _authSession;
        readonly IFlowFactory _flowFactory;
        /// <summary>
        /// Used both for the batch of registered copy applied in the constructor and for direct
        /// GetCopy reads when rows are built.
        /// </summary>
        readonly IAppCopySetter _copySetter;

        /// <summary>
        /// Row to focus in ClassificationSelections. It is set to the last restricted row, or -1
        /// when every row is allowed.
        /// </summary>
        int _classificationFocusIndex;
        public int ClassificationFocusIndex
        {
            get { return _classificationFocusIndex; }
            set { SetProperty(ref _classificationFocusIndex, value); }
        }

        IFormattedText _message;
        public IFormattedText Message
        {
            get { return _message; }
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        IFormattedText _enableControlsMessage;
        public IFormattedText EnableControlsMessage
        {
            get { return _enableControlsMessage; }
            set
            {
                _enableControlsMessage = value;
                RaisePropertyChanged(() => EnableControlsMessage);
            }
        }

        IFormattedText _changePinTitle;
        public IFormattedText ChangePinTitle
        {
            get { return _changePinTitle; }
            set
            {
                _changePinTitle = value;
                RaisePropertyChanged(() => ChangePinTitle);
            }
        }

        /// <summary>
        /// Placeholder heading; the copy handler in the constructor never replaces it.
        /// </summary>
        IFormattedText _title = new PhxFormattedText("ENTER YOUR PIN", false);
        public IFormattedText Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        IFormattedText _selectClassificationTitle;
        public IFormattedText SelectClassificationTitle
        {
            get { return _selectClassificationTitle; }
            set
            {
                _selectClassificationTitle = value;
                RaisePropertyChanged(() => SelectClassificationTitle);
            }
        }

        MvxCommand _toggleParentalControlsCommand;
        /// <summary>
        /// Built on first read and reused afterwards, so every binding gets the same command
        /// instance; the other commands follow the same pattern.
        /// </summary>
        public MvxCommand ToggleParentalControlsCommand
        {
            get
            {
                if (_toggleParentalControlsCommand == null)
                {
                    _toggleParentalControlsCommand = new MvxCommand(async () =>
                    {
                        await ToggleParentalControlsCommandExecute();
                    });
                }

                return _toggleParentalControlsCommand;
            }
        }

        bool parentalControlEnabled;
        /// <summary>
        /// The getter reads the session directly, so the view sees the new state only when
        /// ToggleParentalControlsCommandExecute re-raises this property after a successful change.
        /// </summary>
        public bool ParentalControlEnabled
        {
            get { return _authSession.IsParentalControlEnabled; }
            set
            {
                parentalControlEnabled = value;
                // Setting the value toggles the level without awaiting, and only when it differs
                // from the session state.
                if (value != _authSession.IsParentalControlEnabled)
                {
                    ToggleParentalControlsCommandExecute();
                }
                RaisePropertyChanged(() => ParentalControlEnabled);
            }
        }

        MvxCommand _changeParentalPinCommand;
        public MvxCommand ChangeParentalPinCommand
        {
            get
            {
                if (_changeParentalPinCommand == null)
                {
                    _changeParentalPinCommand = new MvxCommand(async () =>
                    {
                        await ChangeParentalPinCommandExecute();
                    });
                }

                return _changeParentalPinCommand;
            }
        }

        MvxCommand<Selection<ClassificationCategory>> _selectClassificationCommand;
        /// <summary>
        /// The parameter is the tapped row; its Identifier is the level the row stands for.
        /// </summary>
        public MvxCommand<Selection<ClassificationCategory>> SelectClassificationCommand
        {
            get
            {
                if (_selectClassificationCommand == null)
                {
                    _selectClassificationCommand = new MvxCommand<Selection<ClassificationCategory>>(async (Selection<ClassificationCategory> t) =>
                    {
                        await SelectClassificationCommandExecute(t);
                    });
                }

                return _selectClassificationCommand;
            }
        }

        List<Selection<ClassificationCategory>> _classificationSelections;
        public List<Selection<ClassificationCategory>> ClassificationSelections
        {
            get { return _classificationSelections; }
            set
            {
                _classificationSelections = value;
                RaisePropertyChanged(() => ClassificationSelections);
            }
        }

        bool _pinAuthenticatedSession;
        /// <summary>
        /// Becomes true after a successful initial setup or PIN unlock; a failed initial setup sets
        /// it back to false.
        /// </summary>
        public bool PinAuthenticatedSession
        {
            get { return _pinAuthenticatedSession; }
            set { SetProperty(ref _pinAuthenticatedSession, value); }
        }

        MvxCommand _createPinAuthenticatedSessionCommand;
        public MvxCommand CreatePinAuthenticatedSessionCommand
        {
            get
            {
                if (_createPinAuthenticatedSessionCommand == null)
                {
                    _createPinAuthenticatedSessionCommand = new MvxCommand(CreatePinAuthenticatedSessionCommandExecute);
                }

                return _createPinAuthenticatedSessionCommand;
            }
        }

        /// <summary>
        /// Builds one row per rated level, listed EX down to G. A row is selected, and titled with
        /// the allowed copy, when the session's ParentalLevel compares at or above its level by
        /// enum order; otherwise it gets the restricted copy. If the enum ascends G, PG, M, MA, EX,
        /// a level of M selects M, PG and G and leaves EX and MA restricted. Rows are enabled only
        /// while controls are on.
        /// </summary>
        void LoadClassificationSelections()
        {
            var classificationSelections = new List<Selection<ClassificationCategory>>();

            var validClassificationLevels = new ClassificationCategory[] {
                ClassificationCategory.EX,
                ClassificationCategory.MA,
                ClassificationCategory.M,
                ClassificationCategory.PG,
                ClassificationCategory.G
            };

            foreach (var identifier in validClassificationLevels)
            {
                var title = _authSession.ParentalLevel >= identifier ? _copySetter.GetCopy(ZenvimexAppCopy.PARENTAL_SELECT_CLASSIFICATION_ALLOWED) : _copySetter.GetCopy(ZenvimexAppCopy.PARENTAL_SELECT_CLASSIFICATION_RESTRICTED);

				classificationSelections.Add(new Selection<ClassificationCategory>
				{
					Title = title,
					Identifier = identifier,
					Selected = _authSession.ParentalLevel >= identifier,
					Enabled = _authSession.IsParentalControlEnabled
				});
			}

			// With level M the rows read EX, MA, M, PG, G, so the last unselected row is MA at
			// index 1. At level EX every row is selected and the result is -1.
			ClassificationFocusIndex = classificationSelections.FindLastIndex((obj) => !obj.Selected);

			// A new list, shown once it is filled.
			ClassificationSelections = classificationSelections;
        }

        /// <summary>
        /// Moves the level to NC when controls are on and to EX when they are off. The background
        /// work is not awaited, so the returned task finishes before the level change does.
        /// </summary>
        async Task ToggleParentalControlsCommandExecute()
        {
            PhxTask.RunOnBackground(async () =>
            {
                ClassificationCategory newLevel = _authSession.IsParentalControlEnabled ? ClassificationCategory.NC : ClassificationCategory.EX;

                var flowReceipt = await _authSession.SetParentalLevel(newLevel);

                // The session has changed, so the bound flag is re-raised and the rows are rebuilt
                // with new titles and selections.
                if (flowReceipt.Success)
                {
                    //Raise the change
                    RaisePropertyChanged(() => ParentalControlEnabled);
                    LoadClassificationSelections();
                }

                // Runs whether or not the change succeeded, so the Enabled flag on the current
                // rows always matches the session afterwards.
                foreach (var selection in ClassificationSelections)
                {
                    selection.Enabled = _authSession.IsParentalControlEnabled;
                }
            });
        }

        /// <summary>
        /// Launches the flow to change the pin only, this VM has unchanged state afterwards
        /// </summary>
        async Task ChangeParentalPinCommandExecute()
        {
            PhxTask.RunOnBackground(async () =>
            {
                var flow = _flowFactory.ResolveFlowWorker<IPinFlowWorker>();

                flow.WithOperation(PinFlowOperation.ParentalChange);

                await flow.ExecuteAsync();
            });
        }

        /// <summary>
        /// Tapping an allowed row lowers the level to one step below it; tapping a restricted row
        /// raises the level to that row. The result is clamped at G and applied only when it
        /// differs from the current level. Nothing happens while controls are off.
        /// </summary>
        async Task SelectClassificationCommandExecute(Selection<ClassificationCategory> selection)
        {
            PhxTask.RunOnBackground(async () =>
            {
                if (_authSession.IsParentalControlEnabled)
                {
                    ClassificationCategory targetLevel;
                    if (_authSession.ParentalLevel >= selection.Identifier)
                    {
                        // Example with enum order G < PG < M: at level M, tapping PG gives PG - 1,
                        // which is G. At level G, tapping G gives a value below G that is clamped
                        // back to G, which equals the current level, so no call is made.
                        targetLevel = selection.Identifier - 1;
                    }
                    else
                    {
                        targetLevel = selection.Identifier;
                    }

                    if (targetLevel < ClassificationCategory.G)
                    {
                        targetLevel = ClassificationCategory.G;
                    }

                    if (targetLevel != _authSession.ParentalLevel)
                    {
                        var flowReceipt = await _authSession.SetParentalLevel(targetLevel);

                        if (flowReceipt.Success)
                        {
                            LoadClassificationSelections();
                        }
                    }
                }
            });
        }

        /// <summary>
        /// With no parental PIN set yet, runs the initial-set parental flow and rebuilds the rows
        /// on success. Otherwise it asks for the PIN in the parental-controls context before
        /// opening the screen.
        /// </summary>
        void CreatePinAuthenticatedSessionCommandExecute()
        {
            PhxTask.RunOnBackground(async () =>
            {
                if (!_authSession.IsParentalControlSet)
                {
                    var flow = _flowFactory.ResolveFlowWorker<IParentalFlow>();
                    flow.WithOperation(ParentalOperation.InitialSet);

                    var receipt = await flow.ExecuteAsync();
                    PinAuthenticatedSession = receipt.Success;

                    if (PinAuthenticatedSession)
                    {
                        LoadClassificationSelections();
                    }
                }
                else
                {
                    var flow = _flowFactory.ResolveFlowWorker<IPinFlowWorker>();
                    flow.WithOperation(PinFlowOperation.UnlockAccess);
                    flow.WithContext(PinFlowContext.ParentalControls);

                    var receipt = await flow.ExecuteAsync();
                    // The unlock path does not rebuild the rows; the list from the constructor's
                    // copy callback stays in place.
                    if (receipt.Success)
                    {
                        PinAuthenticatedSession = true;
                    }
                }
            });
        }

        /// <summary>
        /// Dependencies are stored before the background work starts, because the copy callback and
        /// LoadClassificationSelections read the fields.
        /// </summary>
        public ParentalViewModel(IZenvimexAuthenticationSession authSession, IFlowFactory flowFactory, IAppCopySetter copySetter)
        {
            _authSession = authSession;
            _flowFactory = flowFactory;
            _copySetter = copySetter;

            // Copy ids are registered before ApplyAsync, and its callback assigns each delivered
            // item by id. The allowed and restricted ids match no branch here; they are read later
            // with GetCopy inside LoadClassificationSelections, which runs after the loop.
            PhxTask.RunOnBackground(() =>
            {
                copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_CONTROLS_MESSAGE);
                copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_TOGGLE_CONTROLS);
                copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_CHANGE_PIN);
                copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_SELECT_CLASSIFICATION_TITLE);
                copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_HEADER);
                copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_SELECT_CLASSIFICATION_ALLOWED);
                copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_SELECT_CLASSIFICATION_RESTRICTED);
                _copySetter.ApplyAsync((formattedItems) =>
                {
                    foreach (var copyItem in formattedItems)
                    {
                        if (copyItem.Id == ZenvimexAppCopy.PARENTAL_CONTROLS_MESSAGE)
                        {
                            Message = copyItem;
                        }
                        else if (copyItem.Id == ZenvimexAppCopy.PARENTAL_TOGGLE_CONTROLS)
                        {
                            EnableControlsMessage = copyItem;
                        }
                        else if (copyItem.Id == ZenvimexAppCopy.PARENTAL_CHANGE_PIN)
                        {
                            ChangePinTitle = copyItem;
                        }
                        else if (copyItem.Id == ZenvimexAppCopy.PARENTAL_SELECT_CLASSIFICATION_TITLE)
                        {
                            SelectClassificationTitle = copyItem;
                        }
                        else if (copyItem.Id == ZenvimexAppCopy.PARENTAL_HEADER)
                        {
                            // The header copy feeds the navigation title as a plain string rather
                            // than formatted text.
                            NavigationTitle = copyItem.StringValue;
                        }
                    }

                    LoadClassificationSelections();
                });
            });
        }
    }
}
