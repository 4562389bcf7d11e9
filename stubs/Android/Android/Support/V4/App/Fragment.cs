// Stand-in for Xamarin.Android's support fragments (Android.Support.V4.App): Fragment,
// FragmentManager, FragmentTransaction, DialogFragment and FragmentActivity (SupportFragmentManager).
// They are types of their own, apart from the framework's Android.App ones, and share the machinery
// of Android.App.FragmentCore and FragmentStore.
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.Support.V4.App
{
    public partial class Fragment : FragmentCore<Fragment, FragmentManager, FragmentActivity>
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

    /// <summary>
    /// An activity that hosts support fragments; back pops their back stack first.
    /// </summary>
    public partial class FragmentActivity : Activity
    {
        FragmentManager _supportFragmentManager;

        public FragmentActivity()
        {
        }

        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public FragmentManager SupportFragmentManager => _supportFragmentManager ?? (_supportFragmentManager = new FragmentManager(new FragmentStore(this)));

        protected override void OnCreate(Bundle savedInstanceState)
        {
            _ = SupportFragmentManager;
            base.OnCreate(savedInstanceState);
        }

        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStackImmediate())
            {
                base.OnBackPressed();
            }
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
            // The dialog is always created with a null bundle, whereas the library passes the
            // fragment's saved state.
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
        /// The style argument is ignored, so the no-title, no-frame and no-input styles change
        /// nothing here; only the theme is kept.
        /// </summary>
        public void SetStyle(int style, int theme) => _state.Theme = theme;

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity, Theme);

        public virtual void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();

        public virtual int Show(FragmentTransaction transaction, string tag) => transaction.Add(this, tag).Commit();

        /// <summary>
        /// Dismiss commits allowing state loss, so it does not fail after the activity's state is
        /// saved, as the library's plain-commit Dismiss can.
        /// </summary>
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
}
