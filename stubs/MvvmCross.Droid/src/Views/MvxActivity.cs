// Stand-in for MvvmCross 5 (MvvmCross.Droid.Views): MvxActivity, the framework activity with a view
// model and a binding context; SetContentView(layout) inflates with bindings.
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;

namespace MvvmCross.Droid.Views
{
    /// <summary>
    /// Unlike MvvmCross, whose MvxActivity derives from MvxEventSourceActivity and raises its
    /// life-cycle steps as events that others can subscribe to, this stub derives straight from
    /// Activity and passes each step to MvxActivityLifecycle, so it raises no such events.
    /// </summary>
    public abstract class MvxActivity : Activity, IMvxAndroidView
    {
        protected MvxActivity()
        {
            BindingContext = new MvxAndroidBindingContext(this, this);
        }

        protected MvxActivity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            BindingContext = new MvxAndroidBindingContext(this, this);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get { return BindingContext.DataContext; }
            set { BindingContext.DataContext = value; }
        }

        public IMvxViewModel ViewModel
        {
            get { return DataContext as IMvxViewModel; }
            set
            {
                DataContext = value;
                OnViewModelSet();
            }
        }

        /// <summary>Called after the view model is set (in OnCreate, before the subclass's code after base.OnCreate).</summary>
        protected virtual void OnViewModelSet()
        {
        }

        public override void SetContentView(int layoutResID)
        {
            SetContentView(this.BindingInflate(layoutResID, null));
        }

        protected override void OnCreate(Bundle bundle)
        {
            MvxActivityLifecycle.OnCreateWillBeCalled(this);
            base.OnCreate(bundle);
            MvxActivityLifecycle.OnCreated(this);
        }

        protected override void OnStart()
        {
            base.OnStart();
            MvxActivityLifecycle.OnStarted(this);
        }

        protected override void OnResume()
        {
            base.OnResume();
            MvxActivityLifecycle.OnResumed(this);
        }

        protected override void OnPause()
        {
            MvxActivityLifecycle.OnPausing(this);
            base.OnPause();
        }

        protected override void OnStop()
        {
            base.OnStop();
            MvxActivityLifecycle.OnStopped(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            MvxActivityLifecycle.OnDestroyed(this);
        }
    }

    public abstract class MvxActivity<TViewModel> : MvxActivity
        where TViewModel : class, IMvxViewModel
    {
        protected MvxActivity()
        {
        }

        protected MvxActivity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public new TViewModel ViewModel
        {
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }
}
