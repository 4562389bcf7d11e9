/*
 * Search-entry fragment that connects an EditText and a carousel area to PlayTVSearchViewModel.
 * Each text edit is pushed into the view model's SearchText: at once when the text is non-empty,
 * and after a 500 ms re-check when it is cleared. The bound SearchState decides whether the text
 * box, with its keyboard, or the carousels get focus. Bound SearchTerms are shown as input-method
 * completions, and the editor action picks a matching term only under a timing or length rule
 * before running the search on a delayed background task. Handlers and bindings exist only after
 * OnCreateView, and OnResume sets the initial focus once.
 */
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform;
using Phoenix.Core;
using Zenvimex.Core;
using Zenvimex.Go.Core;
using Zenvimex.Play.Core;
using Phoenix.Platform.Droid;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace Zenvimex.Play.Droid
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, false, 2131034128, 2131034129, 2131034128, 2131034129)]
    public class PlayTVSearchView : PhxFragment<PlayTVSearchViewModel>
    {
        /// <summary>
        /// Largest gap, in ms, between the last text change and the editor action that still lets
        /// the typed text be matched against the suggestions.
        /// </summary>
        private const int MAX_TIME_DIFF_IMM_IN_MS = 30;
        /// <summary>
        /// Least number of characters the last change must add to allow suggestion matching on its
        /// own; typing one character gives 1 and does not qualify.
        /// </summary>
        private const int MIN_REQUIRED_SYMB_DIFF = 2;

        /// <summary>
        /// Makes sure the focus, keyboard and recent-searches request in OnResume happen only on
        /// the first resume.
        /// </summary>
        private bool _firstLoad = true;
        private EditText _searchView;
        private View _carousels;

        private InputMethodManager _inputMethodManager;
        /// <summary>
        /// Read by the FocusChange handler: when true, gaining focus opens the keyboard. The
        /// SearchState setter clears it when it opens the keyboard itself, and it stays false until
        /// another state arrives.
        /// </summary>
        private bool _showKeyboardWhenFocused;

        /// <summary>
        /// Text length after the previous change, used to derive _symbolsDiff; going from 3 to 7
        /// characters gives 4, and deleting one character gives -1.
        /// </summary>
        private int _prevSymbols;
        private int _symbolsDiff;
        /// <summary>
        /// Millisecond timestamp of the last text change; _msDiff is the gap from it to the editor
        /// action.
        /// </summary>
        private long _timeTextWasChanged;
        private long _msDiff;

        private SearchState _searchState;
        public SearchState SearchState
        {
            get => _searchState;
            // Set by the binding. Input focuses the box and opens the keyboard. Carousels moves
            // focus to the carousels and re-arms keyboard-on-focus. Any other state only re-arms
            // the flag, and so does a state that arrives before OnCreateView has found the views.
            set
            {
                _searchState = value;
                if(_searchView != null && _searchState == SearchState.Input)
                {
                    _showKeyboardWhenFocused = false;
                    _searchView.RequestFocus();
                    ShowKeyboard(_searchView);
                }
                else if (_carousels != null && _searchState == SearchState.Carousels)
                {
                    _carousels.RequestFocus();
                    _showKeyboardWhenFocused = true;
                }
                else
                {
                    _showKeyboardWhenFocused = true;
                }
            }
        }

        private IList<Selection<ISearchTerm>> _searchTerms;
        public IList<Selection<ISearchTerm>> SearchTerms
        {
            get => _searchTerms;
            // Every update is turned into completions; a null or empty list makes no completions
            // call at all.
            set
            {
                _searchTerms = value;
                UpdateSuggestions(_searchTerms);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.fragment_playtv_search, container, false);

            _carousels = view.FindViewById(Resource.Id.searchCarouselsFragment);
            // UpdateSuggestions needs this; the as-cast gives null when the service is not an
            // InputMethodManager.
            _inputMethodManager = Context.GetSystemService(Android.Content.Context.InputMethodService) as InputMethodManager;
            _searchView = view.FindViewById<EditText>(Resource.Id.searchView);

            _searchView.EditorAction += SearchView_EditorAction;

            // Opens the keyboard on focus only when re-armed and always hides it on losing focus.
            // The focus state is mirrored into IsEnteringSearch either way.
            _searchView.FocusChange += (sender, e) =>
            {
                if (_showKeyboardWhenFocused && e.HasFocus)
                {
                    ShowKeyboard(_searchView);
                }
                else if (!e.HasFocus)
                {
                    HideKeyboard(_searchView);
                }

                ViewModel.IsEnteringSearch = e.HasFocus;
            };

            _searchView.KeyPress += (sender, e) =>
            {
                // Starting unhandled keeps normal behaviour for every key except the Down case
                // below.
                e.Handled = false;

                if (e.KeyCode == Keycode.DpadCenter)
                {
                    // Only the key-down half of a center press asks for recent searches, so one
                    // press does not request them twice.
                    if (e.Event.Action == KeyEventActions.Down)
                    {
                        ViewModel.ShowRecentSearchesWhenReadyCommand.Execute();
                    }
                }
                else if(e.KeyCode == Keycode.DpadDown)
                {
                    // With no catalog or zero results there is nothing below to move to. The box
                    // keeps focus, reopens the keyboard and pushes its text again instead.
                    if (ViewModel.SearchCatalog == null || ViewModel.TotalResultsCount <= 0)
                    {
                        ShowKeyboard(_searchView);
                        ViewModel.SearchText = _searchView.Text;
                        e.Handled = true;
                    }
                }
            };

            _searchView.AfterTextChanged += (sender, e) =>
            {
                // Time and length delta are recorded before the view model sync, because
                // SearchView_EditorAction reads them.
                _timeTextWasChanged = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
                _symbolsDiff = _searchView.Text.Length - _prevSymbols;
                _prevSymbols = _searchView.Text.Length;

                // Non-empty text is pushed only when it differs from the view model. Cleared text
                // is pushed after 500 ms, and only if the box still differs then, so a clear
                // quickly followed by new typing does not push an empty text.
                if (!string.IsNullOrEmpty(_searchView.Text) && _searchView.Text != ViewModel.SearchText)
                {
                    ViewModel.SearchText = _searchView.Text;
                }
                else if (string.IsNullOrEmpty(_searchView.Text))
                {
                    _searchView.PostDelayed(() =>
                    {
                        if (_searchView.Text != ViewModel.SearchText)
                        {
                            ViewModel.SearchText = _searchView.Text;
                        }
                    }, 500);
                }
            };

            // Bindings come after the views are found, since both bound setters use _searchView,
            // _carousels or _inputMethodManager.
            var set = this.CreateBindingSet<PlayTVSearchView, PlayTVSearchViewModel>();
            set.Bind(this).For(x => x.SearchState).To(vm => vm.SearchState);

            set.Bind(this).For(x => x.SearchTerms).To(vm => vm.SearchTerms);
            set.Apply();

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            if (_firstLoad)
            {
                _firstLoad = false;

                _searchView.RequestFocus();
                ShowKeyboard(_searchView);
                ViewModel.ShowRecentSearchesWhenReadyCommand.Execute();
            }
        }

        public override bool OnBackPressed()
        {
            // Back moves focus to the HamSearch item through the navigation controller and reports
            // the press as consumed.
            Mvx.Resolve<IGlobalNavigationController>().FocusOn(Resource.Id.HamSearch);

            return true;
        }

        // Triggers: Hardware Search (physical keyboard), enter key (Android virtual keyboard)
        private void SearchView_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            // Example: an action 12 ms after a one-character change passes, since 12 < 30, and
            // looks up a term whose Term equals the text exactly. At 200 ms with the same change
            // no lookup happens and term stays null. A null term, including one with no exact
            // match, is still passed on.
            _msDiff = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - _timeTextWasChanged;
            Selection<ISearchTerm> term = null;
            if (_msDiff < MAX_TIME_DIFF_IMM_IN_MS || _symbolsDiff >= MIN_REQUIRED_SYMB_DIFF)
            {
                term = _searchTerms?.FirstOrDefault(arg => arg.Identifier.Term.Equals(_searchView.Text));
            }
            // The search runs after a 100 ms delay on a thread-pool task, not inside the editor
            // action callback.
            Task.Run(async () =>
            {
                await Task.Delay(100);

                PerformSearch(term);
            });
        }

        private void PerformSearch(Selection<ISearchTerm> term)
        {
            // The view model receives the selected term or null, and the keyboard is hidden
            // afterwards.
            ViewModel.PerformSearchCommand.Execute(term);
            HideKeyboard();
        }

        private void UpdateSuggestions(IList<Selection<ISearchTerm>> searchTerms)
        {
            if (searchTerms == null || searchTerms.Count < 1)
            {
                return;
            }

            // Each term becomes a CompletionInfo with its list index as both id and position, e.g.
            // three terms give 0, 1 and 2 in list order.
            var completions = new CompletionInfo[searchTerms.Count];
            for (var i = 0; i < searchTerms.Count; i++)
            {
                var completion = new CompletionInfo(i, i, searchTerms[i].Identifier.Term);
                completions[i] = completion;
            }

            _inputMethodManager.DisplayCompletions(_searchView, completions);
        }

    }
}
