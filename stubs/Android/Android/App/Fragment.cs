// Stand-in for Xamarin.Android's framework fragments (Android.App.Fragment, FragmentManager,
// FragmentTransaction, DialogFragment); the shared machinery is in FragmentCore and FragmentStore.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public partial class Fragment : FragmentCore<Fragment, FragmentManager, Activity>
    {
        public Fragment()
        {
        }

        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        internal override FragmentManager NewManager(FragmentStore store) => new FragmentManager(store);
    }

    public partial class FragmentManager : FragmentManagerCore<Fragment>
    {
        internal FragmentManager(FragmentStore store) : base(store)
        {
        }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(Store);
    }

    public partial class FragmentTransaction : FragmentTransactionCore<Fragment, FragmentTransaction>
    {
        internal FragmentTransaction(FragmentStore store) : base(store)
        {
        }
    }

    public partial class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
    {
        public const int StyleNormal = 0;
        public const int StyleNoTitle = 1;
        public const int StyleNoFrame = 2;
        public const int StyleNoInput = 3;

        readonly DialogFragmentState _state;

        public DialogFragment()
        {
            // OnCreateDialog always gets a null bundle here, where Android passes the saved state
            // when the fragment is recreated.
            _state = new DialogFragmentState(this, () => OnCreateDialog(null), () => Activity, Dismiss);
        }

        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            _state = new DialogFragmentState(this, () => OnCreateDialog(null), () => Activity, Dismiss);
        }

        public Dialog Dialog => _state.Dialog;

        public bool Cancelable
        {
            get { return _state.Cancelable; }
            set { _state.SetCancelable(value); }
        }

        public bool ShowsDialog
        {
            get { return _state.ShowsDialog; }
            set { _state.ShowsDialog = value; }
        }

        public int Theme => _state.Theme;

        /// <summary>
        /// Only the theme is kept and the style is ignored. Android uses the style to set window
        /// features (no title, no frame, no input) and, when the theme is zero, to pick a theme.
        /// </summary>
        public void SetStyle(int style, int theme) => _state.Theme = theme;

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity, Theme);

        public virtual void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();

        public virtual int Show(FragmentTransaction transaction, string tag) => transaction.Add(this, tag).Commit();

        public virtual void Dismiss() => DismissAllowingStateLoss();

        public virtual void DismissAllowingStateLoss()
        {
            if (_state.BeginDismiss())
            {
                FragmentManager?.BeginTransaction().Remove(this).CommitAllowingStateLoss();
            }
        }

        public virtual void OnCancel(IDialogInterface dialog)
        {
        }

        public virtual void OnDismiss(IDialogInterface dialog) => _state.OnDialogDismissed();

        internal override void BeforeCreateView() => _state.CreateDialog();

        internal override void AfterActivityCreated() => _state.SetContent(View);

        internal override void AfterStart() => _state.Dialog?.Show();

        internal override void BeforeStop() => _state.Dialog?.Hide();

        internal override void AfterDestroyView() => _state.DestroyDialog();
    }

    /// <summary>
    /// Stand-in only: what the framework and support dialog fragments share: the dialog they make,
    /// show with the fragment and dismiss with it.
    /// </summary>
    internal sealed class DialogFragmentState
    {
        readonly object _fragment;
        readonly Func<Dialog> _create;
        readonly Func<Activity> _activity;
        readonly Action _dismiss;
        bool _dismissing;

        public DialogFragmentState(object fragment, Func<Dialog> create, Func<Activity> activity, Action dismiss)
        {
            _fragment = fragment;
            _create = create;
            _activity = activity;
            _dismiss = dismiss;
        }

        public Dialog Dialog { get; private set; }

        public bool Cancelable { get; private set; } = true;

        public bool ShowsDialog { get; set; } = true;

        public int Theme { get; set; }

        public void SetCancelable(bool cancelable)
        {
            Cancelable = cancelable;
            Dialog?.SetCancelable(cancelable);
        }

        public void CreateDialog()
        {
            _dismissing = false;
            if (ShowsDialog)
            {
                Dialog = _create();
                Dialog.OwnerActivity = _activity();
                Dialog.SetCancelable(Cancelable);
            }
        }

        public void SetContent(View view)
        {
            if (Dialog == null)
            {
                return;
            }

            // Android throws IllegalStateException when the fragment's view already has a parent,
            // that is, when the fragment was put in a container. Here the view is taken out of
            // that parent and moved into the dialog instead.
            if (view != null)
            {
                (view.Parent as ViewGroup)?.RemoveView(view);
                Dialog.SetContentView(view);
            }

            Dialog.SetOnCancelListener(_fragment as IDialogInterfaceOnCancelListener);
            Dialog.SetOnDismissListener(_fragment as IDialogInterfaceOnDismissListener);
        }

        /// <summary>
        /// True the first time: the fragment then removes itself.
        /// </summary>
        public bool BeginDismiss()
        {
            if (_dismissing)
            {
                return false;
            }

            _dismissing = true;
            Dialog?.Dismiss();
            return true;
        }

        public void OnDialogDismissed()
        {
            if (!_dismissing)
            {
                _dismiss();
            }
        }

        public void DestroyDialog()
        {
            if (Dialog != null)
            {
                _dismissing = true;
                Dialog.Dismiss();
                Dialog = null;
            }
        }
    }
}
