/*
 * Runs the TV search screen as a fragment bound to PlayTVSearchViewModel, handling the soft
 * keyboard, focus and input-method suggestions. Text typed into the EditText is pushed to the view
 * model's SearchText, and the view model pushes SearchState and SearchTerms back through the
 * binding set made in OnCreateView. SearchState moves focus between the input and the results
 * carousels, and SearchTerms become completions shown by the input method. On submit, the time
 * since the last text change and the count of characters added decide whether the text is matched
 * to a suggestion before the search command runs.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Zenvimex.Play.Droid
{
    using System;
    using Android.Support.V4.Widget;
    using Android.Content;
    using System.Collections.Generic;
    using Zenvimex.Core;
    using System.Linq;
    using Android.Views.InputMethods;
    using Android.Support.V17.Leanback.Widget;
    using Android.Text;
    using Phoenix.Core.Search;
    using Phoenix.Core;
    using Cirrious.CrossCore;
    using Cirrious.MvvmCross.Droid.Binding.MvvmCross.Droid.Platform;
    using Phoenix.Platform.Droid;
    using Cirrious.MvvmCross.Binding.Droid.BindingContext;
    using Zenvimex.Core.Binding.Droid;
    using Cirrious.MvvmCross.Binding.BindingContext;

    /// <summary>
    /// Play TV search view.
    /// </summary>
    public class PlayTVSearchView : PhxFragment<Play.Core.PlayTVSearchViewModel>
    {
        #region Private Fields
        
        /// <summary>
        /// If the editor action arrives less than this many milliseconds after the last text
        /// change, the submitted text is looked up among the suggestions.
        /// </summary>
        private const int MAX_TIME_DIFF_IMM_IN_MS = 30;
        
        /// <summary>
        /// If the last text change added at least this many characters, the text is also looked up;
        /// going from 3 to 8 characters gives a difference of 5.
        /// </summary>
        private const int MIN_REQUIRED_SYMB_DIFF = 2;
        
        private EditText _searchView;

        private View _carousels;

        private InputMethodManager _inputMethodManager;
        
        private bool _showKeyboardWhenFocused;

        /// <summary>
        /// Text length after the previous change, so the next change can work out _symbolsDiff;
        /// deleting characters makes that difference negative.
        /// </summary>
        private int _prevSymbols;
        
        private int _symbolsDiff;

        /// <summary>
        /// Time of the last text change in milliseconds derived from DateTime ticks;
        /// SearchView_EditorAction subtracts it from the current time to get _msDiff.
        /// </summary>
        private long _timeTextWasChanged;
        
        private long _msDiff;

        private SearchState _searchState;

        private IList<Selection<ISearchTerm>> _searchTerms;
        
        #endregion

        public SearchState SearchState
        {
            get
            {
                return _searchState;
            }
            set
            {
                // Before the views exist, only the field is stored and no focus change happens.
                _searchState = value;

                if (_searchView != null && _searchState == SearchState.EnterSearchTerm)
                {
                    // The keyboard is shown directly below, so the focus handler is told not to
                    // show it a second time.
                    _showKeyboardWhenFocused = false;

                    _searchView.RequestFocus();
                    ShowKeyboard(_searchView);
                    return;
                }

                if (_carousels != null && _searchState == SearchState.ViewSearchResults)
                {
                    _carousels.RequestFocus();
                    // Once focus has moved to the results, focusing the input again opens the
                    // keyboard.
                    _showKeyboardWhenFocused = true;
                }

            }
        }

        /// <summary>
        /// Gets or sets the search terms to use for droid's auto suggestions
        /// </summary>
        /// <value>The search terms.</value>
        public IList<Selection<ISearchTerm>> SearchTerms
        {
            get
            {
                return _searchTerms;
            }
            set
            {
                _searchTerms = value;
                // A null or empty list is not sent to the input method, so the last completions
                // sent stay in place.
                this.UpdateSuggestions(_searchTerms);
            }
        }
        
        #region Lifecycle
        /// <summary>
        /// Ons the create view.
        /// </summary>
        /// <returns>The create view.</returns>
        /// <param name="inflater">Inflater.</param>
        /// <param name="container">Container.</param>
        /// <param name="savedInstanceState">Saved instance state.</param>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            
            var searchFragment = this.BindingInflate(Resource.Layout.fragment_search_tv, container, false);

            _carousels = searchFragment.FindViewById(Resource.Id.carousel_search_playhome_list);

            // Used by UpdateSuggestions to hand completions to the input method.
            _inputMethodManager = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);

            _searchView = searchFragment.FindViewById<EditText>(Resource.Id.carousel_search_playhome_user_input);
            
            //wire up event to handle user's search request from any of the soft keyboards (e.g. via Androids native 'Go' button on the Keyboard)
            _searchView.EditorAction += SearchView_EditorAction;
            
            #region Soft Keyboard Handling
            _searchView.FocusChange += (object sender, View.FocusChangeEventArgs e) =>
            {
                // Gaining focus shows the keyboard only when the flag allows it; losing focus
                // always hides it.
                if (_showKeyboardWhenFocused == true && e.HasFocus == true)
                {					
					ShowKeyboard(_searchView);
				}
                else if(e.HasFocus == false)
                {
				    HideKeyboard(_searchView);
                }

                // The view model is told whether the input has focus, both on gain and on loss.
                ViewModel.IsEnteringSearch = e.HasFocus;
            };
            #endregion
            
            #region Handle remote control search actions
            _searchView.KeyPress += (sender, e) =>
            {
                if (e.KeyCode == Keycode.DpadCenter)
                {
	                // Only the down event of the D-pad centre key asks for recent searches, so a
	                // single press does not trigger it twice.
	                if (e.Event.Action == KeyEventActions.Down)
	                {
					    ViewModel.ShowRecentSearchesWhenReadyCommand.Execute();
                    }
                }

                // Handled stays false so the EditText still processes the key normally.
                e.Handled = false;
            };			
            #endregion

            #region Suggestions
            _searchView.AfterTextChanged += (sender, e) =>
            {
                _timeTextWasChanged = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
                // Going from "ab" to "abc" gives _symbolsDiff 1 and sets _prevSymbols to 3.
                _symbolsDiff = _searchView.Text.Length - _prevSymbols;
                _prevSymbols = _searchView.Text.Length;

                // Non-empty text is sent at once, but only when it differs, so the bound property
                // is not set to the same value again.
                if (!string.IsNullOrEmpty(_searchView.Text) && _searchView.Text != ViewModel.SearchText)
                {
                    ViewModel.SearchText = _searchView.Text;
                }
                else if (string.IsNullOrEmpty(_searchView.Text))
                {
                    // Cleared text is sent after 500 ms, and the check uses the text as it is
                    // then, so anything typed in the meantime, already sent above, is not replaced
                    // by an empty value.
                    _searchView.PostDelayed(() =>
                    {
                        if (_searchView.Text != ViewModel.SearchText)
                        {
                            ViewModel.SearchText = _searchView.Text;
                        }
                    }, 500);
                }

            };
            #endregion

            // The view model's SearchState and SearchTerms feed the two properties above, so their
            // setters' focus and suggestion side effects run on each change.
            this.CreateBindingSet<PlayTVSearchView, Zenvimex.Play.Core.PlayTVSearchViewModel>().Bind(this).For(x => x.SearchState).To(vm => vm.SearchState).
                Bind(this).For(x => x.SearchTerms).To(vm => vm.SearchTerms).Apply();

            return searchFragment;
        }

        public override void OnResume()                         
        {
            base.OnResume();

            // Only the first resume of this instance focuses the input, opens the keyboard and
            // asks for recent searches; later resumes leave focus as it was.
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
            //Go back to menu
            IGlobalNavigationController globalNavigationController = Mvx.Resolve<IGlobalNavigationController>();
            // Back returns focus to the search item in the navigation menu.
            globalNavigationController.FocusOn(Resource.Id.play_nav_search);
			
			// claim the back press
            return true;
        }

        #endregion

        #region Utility Methods

        private bool _firstLoad = true;

        private void SearchView_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            _msDiff = (DateTime.Now.Ticks/TimeSpan.TicksPerMillisecond) - _timeTextWasChanged;
            Selection<ISearchTerm> term = null;
            // Text changed 10 ms before submit passes because 10 < 30; one character typed 200 ms
            // earlier fails both tests and leaves term null; without suggestions term also stays
            // null.
            if ((_msDiff < MAX_TIME_DIFF_IMM_IN_MS || _symbolsDiff >= MIN_REQUIRED_SYMB_DIFF) && _searchTerms != null)
            {
                // The whole text must equal a suggestion's term exactly, case included; with no
                // match the result is null.
                term = _searchTerms.FirstOrDefault(arg => arg.Identifier.Term.Equals(_searchView.Text));
            }
            // The search runs whether or not a term was found, and null is passed when none was.
            PerformSearch(term);
        }

        private void PerformSearch(Selection<ISearchTerm> term)
        {
            ViewModel.PerformSearchCommand.Execute(term);
            // The keyboard is closed once the search command has been issued.
            this.HideKeyboard();
        }
        
        private void UpdateSuggestions(IList<Selection<ISearchTerm>> searchTerms)
        {
            if (searchTerms == null || searchTerms.Count < 1)
            {
                return;
            }

            //Create an array of completion terms
            CompletionInfo[] terms = new CompletionInfo[searchTerms.Count];

            for (var i = 0; i < searchTerms.Count; i++)
            {
                // The list index serves as both id and position, so the completions appear in the
                // same order as SearchTerms.
                CompletionInfo ci = new CompletionInfo(i, i, searchTerms[i].Identifier.Term);
                terms[i] = ci;
            }

            _inputMethodManager.DisplayCompletions(_searchView, terms);
        }

        #endregion
    }
}
