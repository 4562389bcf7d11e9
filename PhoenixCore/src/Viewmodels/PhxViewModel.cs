using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;

namespace Phoenix.Core
{
    /// <summary>
    /// Base of the platform's view models. Life cycle: the loader constructs it (a view model
    /// loaded by the navigation service picks up its <see cref="NavigationContext"/> and
    /// <see cref="NavigationRequest"/> here), passes the route's query parameters as
    /// <see cref="ParameterBundle"/>, then calls Start and <see cref="Initialize"/>. The view
    /// reports appearing and disappearing (<see cref="ViewVisible"/>, passed on to child view
    /// models); the navigation service calls <see cref="Finalize"/> once the screen is closed.
    /// </summary>
    public partial class PhxViewModel : MvxViewModel, IPhxViewModel
    {
        private readonly object _childLock = new object();
        private readonly List<IPhxViewModel> _childViewModels = new List<IPhxViewModel>();
        private IPhxNavigationService _navigationService;
        private bool _viewVisible;
        private string _navigationTitle;
        private string _breadcrumb;
        private LoadingState _loadingState;
        private bool _dirty;
        private int _finalized;
        private IMvxCommand _closeCommand;
        private IMvxCommand _backCommand;

        public PhxViewModel()
        {
            var pending = Phoenix.Core.NavigationService.TakePendingNavigation();
            if (pending != null)
            {
                NavigationContext = pending.Context;
                NavigationRequest = pending.Request;
            }
        }

        /// <summary>The app's navigation service (resolved on first use).</summary>
        protected IPhxNavigationService NavigationService
        {
            get { return _navigationService ?? (_navigationService = Mvx.Resolve<IPhxNavigationService>()); }
            set { _navigationService = value; }
        }

        public IPhxNavigationContext NavigationContext { get; set; }

        public IPhxNavigationRequest NavigationRequest { get; set; }

        /// <summary>The parameters the view model was opened with (a route's query parameters).</summary>
        public IMvxBundle ParameterBundle { get; protected set; }

        public virtual string NavigationTitle
        {
            get { return _navigationTitle; }
            set { SetProperty(ref _navigationTitle, value); }
        }

        /// <summary>The text naming this screen in the trail of screens above it.</summary>
        public virtual string Breadcrumb
        {
            get { return _breadcrumb; }
            set { SetProperty(ref _breadcrumb, value); }
        }

        public virtual LoadingState LoadingState
        {
            get { return _loadingState; }
            protected set { SetProperty(ref _loadingState, value); }
        }

        public bool SupportsOffline { get; set; }

        /// <summary>Set when the view must re-read state it normally reads once (such as its buttons).</summary>
        public bool Dirty
        {
            get { return _dirty; }
            set { SetProperty(ref _dirty, value); }
        }

        public bool ViewVisible
        {
            get { return _viewVisible; }
        }

        /// <summary>Cancelled when <see cref="Finalize"/> starts, so work still running can stop.</summary>
        protected CancellationTokenSource FinalizeCancellationSource { get; } = new CancellationTokenSource();

        /// <summary>True once <see cref="Finalize"/> has run.</summary>
        protected internal bool IsFinalized
        {
            get { return Volatile.Read(ref _finalized) == 1; }
        }

        /// <summary>Closes this screen.</summary>
        public IMvxCommand CloseCommand
        {
            get { return _closeCommand ?? (_closeCommand = new MvxCommand(CloseCommandExecute)); }
        }

        /// <summary>Goes back from this screen.</summary>
        public IMvxCommand BackCommand
        {
            get { return _backCommand ?? (_backCommand = new MvxCommand(BackCommandExecute)); }
        }

        /// <summary>The value of <paramref name="key"/> in <see cref="ParameterBundle"/>, or <paramref name="defaultValue"/>.</summary>
        protected string GetParameterBundleValueForKey(string key, string defaultValue)
        {
            string value;
            if (key != null && ParameterBundle?.Data != null && ParameterBundle.Data.TryGetValue(key, out value) && value != null)
            {
                return value;
            }

            return defaultValue;
        }

        /// <summary>Sets a property named by an expression, such as () => Title.</summary>
        protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> property)
        {
            return SetProperty(ref storage, value, ((MemberExpression)property.Body).Member.Name);
        }

        /// <summary>
        /// Takes new parameters while the screen is open (the navigation service calls it when the
        /// screen is navigated to again): replaces <see cref="ParameterBundle"/> with them.
        /// </summary>
        public virtual void Update(Dictionary<string, string> properties)
        {
            ParameterBundle = new MvxBundle(new Dictionary<string, string>(properties ?? new Dictionary<string, string>()));
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            base.InitFromBundle(parameters);
            ParameterBundle = parameters ?? new MvxBundle();
        }

        public override void Start()
        {
            base.Start();

            // A view model the navigation service did not open (the app start's) is reported to it,
            // so it can take its place at the bottom of the navigation stack.
            IPhxNavigationService navigationService;
            if (NavigationRequest == null && Mvx.TryResolve(out navigationService))
            {
                (navigationService as Phoenix.Core.NavigationService)?.OnViewModelStarted(this);
            }
        }

        public override Task Initialize()
        {
            return base.Initialize();
        }

        /// <summary>
        /// Finalizes the child view models still attached and marks the view model closed. Runs once;
        /// overrides release their own subscriptions and then call the base.
        /// </summary>
        public virtual async Task Finalize()
        {
            if (Interlocked.Exchange(ref _finalized, 1) == 1)
            {
                return;
            }

            FinalizeCancellationSource.Cancel();
            SetViewVisible(false);

            List<IPhxViewModel> children;
            lock (_childLock)
            {
                children = new List<IPhxViewModel>(_childViewModels);
                _childViewModels.Clear();
            }

            foreach (var child in children)
            {
                try
                {
                    await child.Finalize();
                }
                catch (Exception ex)
                {
                    MvxTrace.Error("Finalize of {0} failed: {1}", child.GetType().FullName, ex);
                }
            }
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            SetViewVisible(true);
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();
            SetViewVisible(false);
        }

        /// <summary>
        /// Called when <see cref="ViewVisible"/> changes; the base has nothing to do.
        /// </summary>
        protected virtual void ViewVisibilityChanged(bool becameVisible)
        {
        }

        /// <summary>Attaches <paramref name="child"/>: it follows this view model's visibility and is finalized with it.</summary>
        protected void AddChildViewModel(IPhxViewModel child)
        {
            if (child == null || ReferenceEquals(child, this))
            {
                return;
            }

            lock (_childLock)
            {
                if (_childViewModels.Contains(child))
                {
                    return;
                }

                _childViewModels.Add(child);
            }

            (child as PhxViewModel)?.SetViewVisible(_viewVisible);
        }

        /// <summary>Detaches <paramref name="child"/> (it is not finalized here) and marks it not visible.</summary>
        protected void RemoveChildViewModel(IPhxViewModel child)
        {
            if (child == null)
            {
                return;
            }

            bool removed;
            lock (_childLock)
            {
                removed = _childViewModels.Remove(child);
            }

            if (removed)
            {
                (child as PhxViewModel)?.SetViewVisible(false);
            }
        }

        protected virtual void CloseCommandExecute()
        {
            CloseSelf();
        }

        protected virtual void BackCommandExecute()
        {
            CloseSelf();
        }

        /// <summary>Asks the navigation service to close this screen; failures are traced.</summary>
        protected Task<bool> CloseSelf()
        {
            var close = NavigationService.NavigateCloseAsync(this, true, true, NavigationContext);
            close.ContinueWith(
                t => MvxTrace.Error("Closing {0} failed: {1}", GetType().FullName, t.Exception?.GetBaseException()),
                TaskContinuationOptions.OnlyOnFaulted);
            return close;
        }

        internal void SetViewVisible(bool visible)
        {
            if (_viewVisible == visible)
            {
                return;
            }

            _viewVisible = visible;
            RaisePropertyChanged(nameof(ViewVisible));
            ViewVisibilityChanged(visible);

            List<IPhxViewModel> children;
            lock (_childLock)
            {
                children = new List<IPhxViewModel>(_childViewModels);
            }

            foreach (var child in children)
            {
                (child as PhxViewModel)?.SetViewVisible(visible);
            }
        }
    }
}
