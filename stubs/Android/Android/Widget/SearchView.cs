// Stand-in for Xamarin.Android's Android.Widget.SearchView: a query field; each change of its text
// raises QueryTextChange, and the keyboard's action key raises QueryTextSubmit with the query.
using System;
using Android.Content;
using Android.Util;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public partial class SearchView : LinearLayout
    {
        readonly EditText _field;

        public SearchView(Context context) : this(context, null)
        {
        }

        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            FocusChange += (sender, e) => QueryTextFocusChange?.Invoke(this, e);
            // The query field has the support library's id where the app's resources hold it.
            _field = new EditText(context) { ImeOptions = ImeAction.Search, Id = context.Resources.GetIdentifier("search_src_text", "id", context.PackageName) };
            _field.TextChanged += (sender, e) => QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(false, _field.Text));
            // This stub raises the submit event on any editor action, including one with an empty
            // query, which Android's search view does not submit, and it ignores Handled.
            _field.EditorAction += (sender, e) => QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(false, _field.Text));
            AddView(_field);
        }

        public string Query => _field.Text;

        public string QueryHint
        {
            get => _field.Hint;
            set => _field.Hint = value;
        }

        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;

        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;

        public partial class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(bool handled, string newText)
            {
                Handled = handled;
                NewText = newText;
            }

            public bool Handled { get; set; }

            public string NewText { get; }
        }

        public partial class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(bool handled, string query)
            {
                Handled = handled;
                Query = query;
            }

            public bool Handled { get; set; }

            public string Query { get; }
        }
    }
}
