// Stand-in for MvvmCross 5 (MvvmCross.Droid.Support.V4): MvxFragment, the support fragment with a view
// model and a binding context; its OnCreateView gives the binding context the fragment's inflater, so
// that a subclass calls base.OnCreateView and then this.BindingInflate(layout, …).
using System;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views.Fragments;

namespace MvvmCross.Droid.Support.V4
{
    public class MvxFragment : Fragment, IMvxFragmentView
    {
        public MvxFragment()
        {
            BindingContext = new MvxAndroidBindingContext(null, null);
        }

        protected MvxFragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            BindingContext = new MvxAndroidBindingContext(null, null);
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
            set { DataContext = value; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            MvxFragmentLifecycle.UseInflater(this, inflater);
            return null;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // This stub never creates or restores a view model. ViewModel stays whatever the app
            // assigned, and every lifecycle call is skipped while it is null. MvvmCross, by
            // contrast, loads a missing view model from its request or cached state when the
            // fragment is created.
            ViewModel?.ViewCreated();
        }

        public override void OnStart()
        {
            base.OnStart();
            ViewModel?.ViewAppearing();
        }

        public override void OnResume()
        {
            base.OnResume();
            ViewModel?.ViewAppeared();
        }

        public override void OnPause()
        {
            ViewModel?.ViewDisappearing();
            base.OnPause();
        }

        public override void OnStop()
        {
            base.OnStop();
            ViewModel?.ViewDisappeared();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            BindingContext?.ClearAllBindings();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel?.ViewDestroy(MvxFragmentLifecycle.IsFinishing(this));
        }
    }

    public class MvxFragment<TViewModel> : MvxFragment
        where TViewModel : class, IMvxViewModel
    {
        public MvxFragment()
        {
        }

        protected MvxFragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public new TViewModel ViewModel
        {
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }

    /// <summary>What the MvvmCross support fragments and dialog fragments share.</summary>
    internal static class MvxFragmentLifecycle
    {
        public static void UseInflater(IMvxFragmentView fragment, LayoutInflater inflater)
        {
            if (fragment.BindingContext is IMvxAndroidBindingContext androidContext)
            {
                androidContext.LayoutInflaterHolder = new MvxSimpleLayoutInflaterHolder(inflater);
            }
        }

        /// <summary>The fragment goes for good: removed, or its activity finishing.</summary>
        public static bool IsFinishing(Fragment fragment)
        {
            return fragment.IsRemoving || fragment.Activity == null || fragment.Activity.IsFinishing;
        }
    }
}
