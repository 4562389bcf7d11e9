using Android.Views;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// The visibility half of a fade: a view that fades in is shown when the fade starts; a view
    /// that fades out is hidden when it ends. The other moment leaves the view as it is.
    /// </summary>
    public class ShowHideRunnable : Java.Lang.Object, Java.Lang.IRunnable
    {
        private readonly View _view;
        private readonly bool _show;
        private readonly bool _atStart;

        public ShowHideRunnable(View view, bool show, bool atStart)
        {
            _view = view;
            _show = show;
            _atStart = atStart;
        }

        public void Run()
        {
            if (_show && _atStart)
            {
                _view.Visibility = ViewStates.Visible;
            }
            else if (!_show && !_atStart)
            {
                _view.Visibility = ViewStates.Invisible;
            }
        }
    }
}
