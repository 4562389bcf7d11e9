using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Support.V4.App;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Droid.Views;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Droid.Views.Fragments;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using Phoenix.Core;
using Phoenix.Platform.Droid.Controls;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// A view that shows some view models inside itself (a live page shows its player) once it has
    /// registered for them with the <see cref="IPhxEmbeddedViewPresenter"/>.
    /// </summary>
    public interface IPhxEmbeddedViewHost
    {
        /// <summary>Shows the request's view in the host; false when the host does not take it.</summary>
        bool Show(MvxViewModelRequest request);
    }

    /// <summary>
    /// Lets a view host the view models of a type (and of its subtypes) while it is registered.
    /// </summary>
    public interface IPhxEmbeddedViewPresenter
    {
        void RegisterViewModelAtViewHost<TViewModel>(IPhxEmbeddedViewHost host) where TViewModel : IMvxViewModel;

        void UnregisterViewModelAtViewHost<TViewModel>(IPhxEmbeddedViewHost host) where TViewModel : IMvxViewModel;
    }

    /// <summary>
    /// The platform's presenter: MvvmCross's AppCompat presenter with these rules, in this order.
    /// <list type="number">
    /// <item>Embedded: a view model of a type that a view host has registered for (the last
    /// registration first) goes to that host, when it takes it.</item>
    /// <item>Popover: a popover view model (<see cref="IPhxPopoverViewModel"/>) shows in the
    /// registered <see cref="IPhxPopoverDialog"/> over the current activity.</item>
    /// <item>Reshow: a view model the navigation service brings back (its Reshow presentation value)
    /// whose view is still live gets that view's activity back on top; no new view is made.</item>
    /// <item>Overrides: an attribute set with <see cref="SetOverrideAttribute{TViewModel}"/> for the
    /// view model's type (or its nearest base type) replaces the view's own; a fragment attribute
    /// for <see cref="MvxContainer.Root"/> is hosted by the main screen's activity.</item>
    /// <item>Modal stacks: a fragment hosted by a <see cref="PhxModalStackViewModel"/> (or a deck)
    /// goes into the modal stack activity on top; when the current activity is another one (or is
    /// finishing), a new stack activity starts above it and takes the fragment once it resumes.
    /// Each fragment placed in a stack is one of its pages; when its last page closes, the stack
    /// activity finishes.</item>
    /// <item>Dialog decks: a dialog fragment takes the attribute's presentation style
    /// (<see cref="PhxDialogFragmentPresentationAttribute"/>) and, with AddToBackStack, stacks over
    /// the dialogs below it.</item>
    /// <item>AppKill: a request with the AppKill presentation type is shown, then navigation is
    /// locked, so the app stays on that screen.</item>
    /// </list>
    /// Everything else is shown as MvvmCross does.
    /// </summary>
    public class PhxAndroidPresenter : MvxAppCompatViewPresenter, IPhxEmbeddedViewPresenter
    {
        private readonly object _hostsLock = new object();
        private readonly List<KeyValuePair<Type, IPhxEmbeddedViewHost>> _embeddedHosts = new List<KeyValuePair<Type, IPhxEmbeddedViewHost>>();
        private readonly Dictionary<Type, MvxBasePresentationAttribute> _overrides = new Dictionary<Type, MvxBasePresentationAttribute>();
        private readonly Dictionary<IMvxViewModel, IPhxPopoverDialog> _popovers = new Dictionary<IMvxViewModel, IPhxPopoverDialog>();
        private readonly List<PendingPage> _pendingPages = new List<PendingPage>();
        private MvxAndroidLifetimeMonitor _monitor;
        private Fragment _created;
        private Type _startingActivity;
        private readonly List<Action> _afterStart = new List<Action>();

        public PhxAndroidPresenter(IEnumerable<Assembly> androidViewAssemblies)
            : base(androidViewAssemblies)
        {
        }

        /// <summary>Shows view models of <typeparamref name="TViewModel"/> (and its subtypes) with <paramref name="attribute"/>.</summary>
        public void SetOverrideAttribute<TViewModel>(MvxBasePresentationAttribute attribute)
            where TViewModel : IMvxViewModel
        {
            _overrides[typeof(TViewModel)] = attribute;
        }

        public void RegisterViewModelAtViewHost<TViewModel>(IPhxEmbeddedViewHost host)
            where TViewModel : IMvxViewModel
        {
            lock (_hostsLock)
            {
                var registration = new KeyValuePair<Type, IPhxEmbeddedViewHost>(typeof(TViewModel), host);
                _embeddedHosts.Remove(registration);
                _embeddedHosts.Add(registration);
            }
        }

        public void UnregisterViewModelAtViewHost<TViewModel>(IPhxEmbeddedViewHost host)
            where TViewModel : IMvxViewModel
        {
            lock (_hostsLock)
            {
                _embeddedHosts.Remove(new KeyValuePair<Type, IPhxEmbeddedViewHost>(typeof(TViewModel), host));
            }
        }

        public override void Show(MvxViewModelRequest request)
        {
            if (ShowEmbedded(request) || ShowPopover(request) || Reshow(request))
            {
                return;
            }

            base.Show(request);
            if (ReadPresentationType(request).HasFlag(PhxNavigationPresentationType.AppKill) && Mvx.TryResolve(out IPhxNavigationService navigationService))
            {
                navigationService.Locked = true;
            }
        }

        public override void Close(IMvxViewModel viewModel)
        {
            if (_popovers.TryGetValue(viewModel, out var popover))
            {
                _popovers.Remove(viewModel);
                popover.Dismiss();
                return;
            }

            base.Close(viewModel);
        }

        public override MvxBasePresentationAttribute GetPresentationAttribute(MvxViewModelRequest request)
        {
            for (var type = request.ViewModelType; type != null; type = type.BaseType)
            {
                if (_overrides.TryGetValue(type, out var attribute))
                {
                    attribute.ViewType = GetViewType(request.ViewModelType);
                    attribute.ViewModelType = request.ViewModelType;
                    return attribute;
                }
            }

            var own = base.GetPresentationAttribute(request);
            var rooted = own as MvxFragmentAttribute;
            if (rooted != null && rooted.Container == MvxContainer.Root && rooted.ActivityHostViewModelType == null && Mvx.TryResolve(out IPhxNavigationService navigation))
            {
                rooted.ActivityHostViewModelType = navigation.MainViewModel?.GetType();
            }

            return own;
        }

        protected override void ShowFragment(Type view, MvxFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var hostType = attribute.ActivityHostViewModelType;
            if (attribute.FragmentHostViewType == null && hostType != null && typeof(PhxModalStackViewModel).IsAssignableFrom(hostType)
                && (CurrentActivityViewModelType != hostType || CurrentActivity.IsFinishing))
            {
                // A new stack activity above the current one; the page follows once it resumes.
                _pendingPages.Add(new PendingPage(hostType, view, attribute, request));
                EnsureMonitor();
                base.Show(new MvxViewModelRequest(hostType, null, null));
                return;
            }

            base.ShowFragment(view, attribute, request);
        }

        protected override void PerformShowFragmentTransaction(FragmentManager fragmentManager, MvxFragmentPresentationAttribute attribute, MvxViewModelRequest request, Type view)
        {
            _created = null;
            base.PerformShowFragmentTransaction(fragmentManager, attribute, request, view);
            var stack = (CurrentActivity as IMvxAndroidView)?.ViewModel as PhxModalStackViewModel;
            var page = (_created as IMvxFragmentView)?.ViewModel;
            if (stack != null && page != null && fragmentManager == (CurrentActivity as FragmentActivity)?.SupportFragmentManager)
            {
                stack.AddPage(page);
            }
        }

        protected override Fragment CreateFragment(Type view, MvxViewModelRequest request)
        {
            _created = base.CreateFragment(view, request);
            return _created;
        }

        /// <summary>A dialog shown while an activity starts goes on the activity that resumes next.</summary>
        protected override void ShowActivity(Type view, MvxActivityPresentationAttribute attribute, MvxViewModelRequest request)
        {
            _startingActivity = view;
            EnsureMonitor();
            base.ShowActivity(view, attribute, request);
        }

        protected override void ShowDialogFragment(Type view, MvxDialogFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            if (_startingActivity != null && !_startingActivity.IsInstanceOfType(CurrentActivity))
            {
                _afterStart.Add(() => ShowDialogFragment(view, attribute, request));
                return;
            }

            var dialog = (DialogFragment)CreateFragment(view, request);
            dialog.Cancelable = attribute.Cancelable;
            var styled = attribute as PhxDialogFragmentPresentationAttribute;
            if (styled != null && dialog is PhxDialogFragment phxDialog)
            {
                phxDialog.PresentationStyle = styled.PresentationStyle;
            }

            var tag = attribute.Tag ?? view.FullName;
            var transaction = CurrentFragmentManager.BeginTransaction();
            if (attribute.AddToBackStack)
            {
                transaction.AddToBackStack(tag);
            }

            dialog.Show(transaction, tag);
        }

        protected override bool CloseFragment(IMvxViewModel viewModel, MvxFragmentPresentationAttribute attribute)
        {
            var stackActivity = LiveActivities.FirstOrDefault(a => ((a as IMvxAndroidView)?.ViewModel as PhxModalStackViewModel)?.Pages.Contains(viewModel) == true);
            if (!base.CloseFragment(viewModel, attribute))
            {
                return false;
            }

            var stack = (stackActivity as IMvxAndroidView)?.ViewModel as PhxModalStackViewModel;
            if (stack != null && stack.RemovePage(viewModel) && !stackActivity.IsFinishing)
            {
                stackActivity.Finish();
            }

            return true;
        }

        private bool ShowEmbedded(MvxViewModelRequest request)
        {
            List<IPhxEmbeddedViewHost> hosts;
            lock (_hostsLock)
            {
                hosts = _embeddedHosts.Where(r => r.Key.IsAssignableFrom(request.ViewModelType)).Select(r => r.Value).Reverse().ToList();
            }

            return hosts.Any(host => host.Show(request));
        }

        private bool ShowPopover(MvxViewModelRequest request)
        {
            if (!typeof(IPhxPopoverViewModel).IsAssignableFrom(request.ViewModelType) || !Mvx.CanResolve<IPhxPopoverDialog>() || CurrentActivity == null)
            {
                return false;
            }

            var viewModel = LoadViewModel(request);
            var activity = CurrentActivity;
            var page = (activity as IPhxActivity)?.CurrentFragment as IMvxBindingContextOwner ?? activity as IMvxBindingContextOwner;
            var dialog = Mvx.Resolve<IPhxPopoverDialog>();
            dialog.Init(activity.FindViewById<ViewGroup>(Android.Resource.Id.Content), viewModel, page?.BindingContext as IMvxAndroidBindingContext);
            _popovers[viewModel] = dialog;
            dialog.Show();
            return true;
        }

        private bool Reshow(MvxViewModelRequest request)
        {
            var viewModel = (request as MvxViewModelInstanceRequest)?.ViewModelInstance;
            if (viewModel == null || request.PresentationValues == null
                || !request.PresentationValues.TryGetValue(NavigationService.ReshowKey, out var reshow) || !bool.TryParse(reshow, out var isReshow) || !isReshow)
            {
                return false;
            }

            var activity = LiveActivities.Reverse().FirstOrDefault(a => !a.IsFinishing && ((a as IMvxAndroidView)?.ViewModel == viewModel
                || (a is FragmentActivity host && FindFragments(host.SupportFragmentManager).Any(f => (f as IMvxFragmentView)?.ViewModel == viewModel))));
            if (activity == null)
            {
                return false;
            }

            if (activity != CurrentActivity)
            {
                ShowIntent(new Intent(activity, activity.GetType()).AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop));
            }

            return true;
        }

        private static PhxNavigationPresentationType ReadPresentationType(MvxViewModelRequest request)
        {
            return request.PresentationValues != null && request.PresentationValues.TryGetValue(NavigationService.PresentationTypeKey, out var text)
                && Enum.TryParse(text, out PhxNavigationPresentationType type) ? type : PhxNavigationPresentationType.Unknown;
        }

        private void EnsureMonitor()
        {
            if (_monitor == null && Mvx.TryResolve(out _monitor))
            {
                _monitor.ActivityChanged += OnActivityChanged;
            }
        }

        private void OnActivityChanged(object sender, MvxActivityEventArgs e)
        {
            if (e.ActivityState == MvxActivityState.OnResume && _startingActivity != null)
            {
                _startingActivity = null;
                var waiting = _afterStart.ToList();
                _afterStart.Clear();
                waiting.ForEach(show => show());
            }

            var hostType = (e.Activity as IMvxAndroidView)?.ViewModel?.GetType();
            var pending = _pendingPages.FirstOrDefault(p => p.HostType == hostType);
            if (e.ActivityState != MvxActivityState.OnResume || pending == null)
            {
                return;
            }

            _pendingPages.Remove(pending);
            PerformShowFragmentTransaction(CurrentFragmentManager, pending.Attribute, pending.Request, pending.View);
        }

        private sealed class PendingPage
        {
            public PendingPage(Type hostType, Type view, MvxFragmentPresentationAttribute attribute, MvxViewModelRequest request)
            {
                HostType = hostType;
                View = view;
                Attribute = attribute;
                Request = request;
            }

            public Type HostType { get; }

            public Type View { get; }

            public MvxFragmentPresentationAttribute Attribute { get; }

            public MvxViewModelRequest Request { get; }
        }
    }
}
