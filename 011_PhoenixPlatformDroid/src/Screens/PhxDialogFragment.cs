using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Views.Attributes;
using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// Where a dialog fragment's window sits on the screen.
    /// </summary>
    public enum DialogPresentationStyle
    {
        /// <summary>Across the bottom of the screen, centred.</summary>
        CenterBottomScreen,

        /// <summary>Floating in the middle of the screen.</summary>
        FloatingCentreScreen,
    }

    /// <summary>
    /// A dialog fragment placed by <see cref="PresentationStyle"/> (the presenter copies it to the
    /// fragment); the dialog deck of the app's setup uses it with AddToBackStack, so Back closes
    /// the dialog on top and uncovers the one below.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class PhxDialogFragmentPresentationAttribute : MvxDialogFragmentPresentationAttribute
    {
        public DialogPresentationStyle PresentationStyle { get; set; } = DialogPresentationStyle.CenterBottomScreen;
    }

    /// <summary>
    /// The platform's dialog fragment. Its dialog is a <see cref="PhxDialog"/>, so Back and a
    /// cancel (a touch outside) close the view model through the navigation service instead of
    /// only taking the window down; its window is placed by <see cref="PresentationStyle"/>.
    /// </summary>
    public class PhxDialogFragment : MvxDialogFragment, IPhxFragment
    {
        public PhxDialogFragment()
        {
        }

        protected PhxDialogFragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public DialogPresentationStyle PresentationStyle { get; set; } = DialogPresentationStyle.CenterBottomScreen;

        /// <summary>True for a dialog over the whole screen, without a title.</summary>
        protected virtual bool Fullscreen => false;

        /// <summary>True for a dialog without a background of its own, the screen behind it dimmed.</summary>
        protected virtual bool Transparent => false;

        /// <summary>True when a touch outside the dialog cancels it.</summary>
        protected virtual bool CanceledOnTouch => false;

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = new PhxDialog(ViewModel, Activity, Fullscreen ? Android.Resource.Style.ThemeNoTitleBarFullScreen : Theme);
            if (Transparent)
            {
                dialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));
                dialog.Window.SetDimAmount(0.9f);
            }

            dialog.SetCanceledOnTouchOutside(CanceledOnTouch);
            return dialog;
        }

        /// <summary>The dialog's content, inside the fragment's view (a subclass may replace it).</summary>
        protected View ContentView { get; set; }

        /// <summary>
        /// The fragment's view: a frame holding <see cref="ContentView"/>, the layout inflated with
        /// bindings to the view model.
        /// </summary>
        protected View OnCreateDialogView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState, int layoutId)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var frame = new FrameLayout(inflater.Context);
            ContentView = this.BindingInflate(layoutId, null);
            frame.AddView(ContentView);
            return frame;
        }

        /// <summary>Hides the soft keyboard that <paramref name="view"/> is typed into.</summary>
        protected void HideKeyboard(View view)
        {
            var input = Activity?.GetSystemService(Context.InputMethodService) as InputMethodManager;
            input?.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
        }

        public override void OnStart()
        {
            base.OnStart();
            var dialog = Dialog as PhxDialog;
            if (dialog != null)
            {
                dialog.Owner = this;
            }

            Dialog?.Window.SetGravity(PresentationStyle == DialogPresentationStyle.FloatingCentreScreen
                ? GravityFlags.Center
                : GravityFlags.Bottom | GravityFlags.CenterHorizontal);
        }

        public override void OnCancel(IDialogInterface dialog)
        {
            base.OnCancel(dialog);
            (ViewModel as PhxViewModel)?.CloseCommand.Execute(null);
        }

        public virtual bool OnBackPressed()
        {
            return false;
        }

        public virtual bool IsBackDisabled()
        {
            return false;
        }

        public virtual void OnUserInteraction()
        {
        }
    }

    public class PhxDialogFragment<TViewModel> : PhxDialogFragment
        where TViewModel : class, IMvxViewModel
    {
        public PhxDialogFragment()
        {
        }

        protected PhxDialogFragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public new TViewModel ViewModel
        {
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }

    /// <summary>
    /// The window of a platform dialog fragment. Back goes to the fragment first (which may disable
    /// or use it), then to the view model's back command, whose close takes the dialog down; with a
    /// view model that is not the platform's it cancels as Android does.
    /// </summary>
    public class PhxDialog : Dialog
    {
        private readonly IMvxViewModel _viewModel;

        public PhxDialog(IMvxViewModel viewModel, Context context, int theme)
            : base(context, theme)
        {
            _viewModel = viewModel;
        }

        /// <summary>The fragment that shows the dialog, set once it starts.</summary>
        public IPhxFragment Owner { get; internal set; }

        public override void OnBackPressed()
        {
            if (Owner != null && (Owner.IsBackDisabled() || Owner.OnBackPressed()))
            {
                return;
            }

            var viewModel = _viewModel as PhxViewModel;
            if (viewModel != null)
            {
                viewModel.BackCommand.Execute(null);
                return;
            }

            base.OnBackPressed();
        }
    }
}
