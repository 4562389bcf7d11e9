using Cirrious.MvvmCross.Binding.BindingContext;
using Phoenix.Core;
using Cirrious.MvvmCross.ViewModels;
using Android.Content;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// Sets up the top level data context so that we can bind to it in the main root xml
    /// </summary>
    public class PhxTVView<TViewModel> : PhxTVView where TViewModel : class, IMvxViewModel
    {
        /// <summary>
        /// Typed view of the base model; reads and writes go to the same stored value.
        /// </summary>
        public new TViewModel ViewModel
        {
            // A model of another type throws InvalidCastException here; null passes through.
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }

        public PhxTVView(Context context, PhxViewModelRequest request)
            : base(context, request)
        {
        }

        public PhxTVView(Context context, IMvxViewModel viewModel, IMvxBindingContext bindingContext)
            : base(context, viewModel, bindingContext)
        {
        }
    }
}
