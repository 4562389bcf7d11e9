using Android.App;
using Android.Views;
using MvvmCross.Binding.Binders;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// A popover of choices: a dialog showing the view model's Title and its Selections (each by
    /// its Title), a tapped one running SelectCommand with it. It places itself at the corner of
    /// the screen that the root view's container asks for (the middle without one), and dismisses
    /// itself when the view model sets DismissPopoverRequested.
    /// </summary>
    public class PhxPopoverDialog : IPhxPopoverDialog
    {
        private ViewGroup _rootView;
        private MvxAndroidBindingContext _bindingContext;
        private Dialog _dialog;
        private bool _dismissRequested;

        public void Init(ViewGroup rootView, IMvxViewModel viewModel, IMvxAndroidBindingContext parentContext)
        {
            _rootView = rootView;
            _bindingContext = new MvxAndroidBindingContext(rootView.Context, parentContext?.LayoutInflaterHolder, viewModel);
        }

        /// <summary>
        /// True when the view model asks for the popover to go.
        /// </summary>
        public bool DismissPopoverRequested
        {
            get { return _dismissRequested; }
            set
            {
                _dismissRequested = value;
                if (value)
                {
                    Dismiss();
                }
            }
        }

        public Dialog Dialog => _dialog;

        public void Show()
        {
            if (_dialog == null)
            {
                _dialog = new Dialog(_rootView.Context);
                _dialog.SetContentView(_bindingContext.BindingInflate(Resource.Layout.phx_popover, null, false));
                foreach (var binding in Mvx.Resolve<IMvxBinder>().Bind(_bindingContext.DataContext, this, nameof(DismissPopoverRequested) + " DismissPopoverRequested"))
                {
                    _bindingContext.RegisterBinding(this, binding);
                }

                PlaceWindow(_dialog.Window);
                _dialog.DismissEvent += (sender, e) => _bindingContext.ClearAllBindings();
            }

            _dialog.Show();
        }

        public void Dismiss()
        {
            if (_dialog != null && _dialog.IsShowing)
            {
                _dialog.Dismiss();
            }
        }

        protected ViewGroup RootView => _rootView;

        protected virtual void PlaceWindow(Window window)
        {
            var container = _rootView as IPhxPopoverContainerView ?? _rootView.Context as IPhxPopoverContainerView;
            if (container == null)
            {
                window.SetGravity(GravityFlags.Center);
                return;
            }

            switch (container.DialogPosition)
            {
                case PhxPopoverDialogPosition.TOP_LEFT:
                    window.SetGravity(GravityFlags.Top | GravityFlags.Left);
                    break;
                case PhxPopoverDialogPosition.TOP_RIGHT:
                    window.SetGravity(GravityFlags.Top | GravityFlags.Right);
                    break;
                case PhxPopoverDialogPosition.BOTTOM_LEFT:
                    window.SetGravity(GravityFlags.Bottom | GravityFlags.Left);
                    break;
                case PhxPopoverDialogPosition.Top:
                    window.SetGravity(GravityFlags.Top | GravityFlags.CenterHorizontal);
                    break;
                case PhxPopoverDialogPosition.Bubble:
                    window.SetGravity(GravityFlags.Center);
                    break;
                default:
                    window.SetGravity(GravityFlags.Bottom | GravityFlags.Right);
                    break;
            }
        }
    }

    /// <summary>
    /// The choices as an action sheet: the popover's dialog across the bottom of the screen.
    /// </summary>
    public class PhxActionSheetDialog : PhxPopoverDialog
    {
        protected override void PlaceWindow(Window window)
        {
            window.SetGravity(GravityFlags.Bottom);
            window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        }
    }
}
