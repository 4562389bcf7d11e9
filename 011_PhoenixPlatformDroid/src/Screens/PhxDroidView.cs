using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// A view with a view model of its own inside a page (a player, a toolbar): a relative layout
    /// that owns a binding context whose data context is the view model, so it binds and inflates
    /// with bindings as a page does. Its view model comes with it, from an instance request (or
    /// loaded for any other request) or given directly.
    /// </summary>
    public class PhxDroidView : RelativeLayout, IMvxBindingContextOwner
    {
        public PhxDroidView(Context context, MvxViewModelRequest request)
            : this(context, LoadViewModel(request))
        {
        }

        public PhxDroidView(Context context, IMvxViewModel viewModel)
            : this(context, viewModel, new MvxAndroidBindingContext(context, context as IMvxLayoutInflaterHolder ?? new MvxSimpleLayoutInflaterHolder(LayoutInflater.From(context))))
        {
        }

        public PhxDroidView(Context context, IMvxViewModel viewModel, IMvxBindingContext bindingContext)
            : base(context)
        {
            BindingContext = bindingContext;
            BindingContext.DataContext = viewModel;
        }

        public IMvxBindingContext BindingContext { get; set; }

        public IMvxViewModel ViewModel
        {
            get { return BindingContext.DataContext as IMvxViewModel; }
            set { BindingContext.DataContext = value; }
        }

        private static IMvxViewModel LoadViewModel(MvxViewModelRequest request)
        {
            var instance = (request as MvxViewModelInstanceRequest)?.ViewModelInstance;
            return instance ?? Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null);
        }
    }

    public class PhxDroidView<TViewModel> : PhxDroidView
        where TViewModel : class, IMvxViewModel
    {
        public PhxDroidView(Context context, MvxViewModelRequest request)
            : base(context, request)
        {
        }

        public PhxDroidView(Context context, IMvxViewModel viewModel)
            : base(context, viewModel)
        {
        }

        public PhxDroidView(Context context, IMvxViewModel viewModel, IMvxBindingContext bindingContext)
            : base(context, viewModel, bindingContext)
        {
        }

        public new TViewModel ViewModel
        {
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }
}
