// Stand-in for Xamarin.Android's Android.Widget switchers, CheckedTextView and SearchView, as the
// Play app uses them: a switcher holds the two views its factory makes and shows one at a time (a
// new text goes to the hidden one, which is then shown; nothing is animated); a search view keeps
// its query and tells of changes.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    public partial class ViewSwitcher : FrameLayout
    {
        public ViewSwitcher(Context context) : base(context)
        {
        }

        public ViewSwitcher(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ViewSwitcher(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>The index of the child shown.</summary>
        public int DisplayedChild { get; private set; }

        public View CurrentView => GetChildAt(DisplayedChild);

        public View NextView => GetChildAt(1 - DisplayedChild);

        // The animations' resource ids: kept, as nothing is drawn.
        int _inAnimation;
        int _outAnimation;

        /// <summary>Makes the two views the switcher alternates; the first is shown.</summary>
        public void SetFactory(IViewFactory factory)
        {
            while (ChildCount < 2)
            {
                var view = factory.MakeView();
                view.Visibility = ChildCount == 0 ? ViewStates.Visible : ViewStates.Gone;
                AddView(view);
            }

            DisplayedChild = 0;
        }

        public void SetInAnimation(Context context, int resourceID) => _inAnimation = resourceID;

        public void SetOutAnimation(Context context, int resourceID) => _outAnimation = resourceID;

        public void ShowNext()
        {
            if (ChildCount < 2)
            {
                return;
            }

            CurrentView.Visibility = ViewStates.Gone;
            DisplayedChild = 1 - DisplayedChild;
            CurrentView.Visibility = ViewStates.Visible;
        }

        public partial interface IViewFactory : IJavaObject
        {
            View MakeView();
        }
    }

    public partial class TextSwitcher : ViewSwitcher
    {
        public TextSwitcher(Context context) : base(context)
        {
        }

        public TextSwitcher(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected TextSwitcher(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>The text goes to the hidden view, which is then shown.</summary>
        public void SetText(string text)
        {
            if (NextView is TextView next)
            {
                next.Text = text;
                ShowNext();
            }
        }

        /// <summary>The text goes to the view shown.</summary>
        public void SetCurrentText(string text)
        {
            if (CurrentView is TextView current)
            {
                current.Text = text;
            }
        }
    }

    public partial class CheckedTextView : TextView
    {
        public CheckedTextView(Context context) : base(context)
        {
        }

        public CheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected CheckedTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial class SearchView
    {
        public event EventHandler<FocusChangeEventArgs> QueryTextFocusChange;

        /// <summary>Sets the query, telling of a change (nothing here takes a submitted query).</summary>
        public void SetQuery(string query, bool submit)
        {
            _field.Text = query ?? string.Empty;
        }
    }
}
