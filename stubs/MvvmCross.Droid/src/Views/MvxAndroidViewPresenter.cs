// Stand-in for MvvmCross 5 (MvvmCross.Droid.Views): the view presenter of Android: for a view model
// request it finds the view and its presentation attribute and shows it (here: activities; the
// AppCompat presenter adds fragments and dialog fragments); a close hint closes the view model's view.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;
using MvvmCross.Platform.Exceptions;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Droid.Views
{
    public interface IMvxAndroidViewPresenter : IMvxViewPresenter
    {
    }

    /// <summary>
    /// Shows a request with the action registered for its attribute's type (or the nearest base
    /// type registered): the attribute that <see cref="GetPresentationAttribute"/> gives, which is
    /// the view's own (the one for the current host activity when it has several), else a default
    /// one for the kind of view.
    /// </summary>
    public class MvxAndroidViewPresenter : IMvxAndroidViewPresenter
    {
        private readonly Dictionary<Type, Func<MvxPresentationHint, bool>> _hintHandlers = new Dictionary<Type, Func<MvxPresentationHint, bool>>();
        private Dictionary<Type, MvxPresentationAttributeAction> _attributeActions;
        private MvxViewModelRequest _pendingRequest;
        private Type _pendingHostViewModelType;
        private MvxAndroidLifetimeMonitor _monitor;

        public MvxAndroidViewPresenter(IEnumerable<Assembly> androidViewAssemblies)
        {
            AndroidViewAssemblies = androidViewAssemblies;
        }

        protected IEnumerable<Assembly> AndroidViewAssemblies { get; }

        protected Activity CurrentActivity => Mvx.TryResolve(out IMvxAndroidCurrentTopActivity top) ? top.Activity : null;

        /// <summary>The type of the current activity's view model; null when it has none.</summary>
        protected Type CurrentActivityViewModelType => (CurrentActivity as IMvxAndroidView)?.ViewModel?.GetType();

        /// <summary>The live MvvmCross activities, the top one last.</summary>
        protected IReadOnlyList<Activity> LiveActivities => Monitor?.Activities ?? (IReadOnlyList<Activity>)new Activity[0];

        protected IMvxAndroidViewsContainer ViewsContainer => Mvx.Resolve<IMvxAndroidViewsContainer>();

        public Dictionary<Type, MvxPresentationAttributeAction> AttributeTypesToActionsDictionary
        {
            get
            {
                if (_attributeActions == null)
                {
                    _attributeActions = new Dictionary<Type, MvxPresentationAttributeAction>();
                    RegisterAttributeTypes();
                }

                return _attributeActions;
            }
        }

        private MvxAndroidLifetimeMonitor Monitor
        {
            get
            {
                if (_monitor == null && Mvx.TryResolve(out _monitor))
                {
                    _monitor.ActivityChanged += OnActivityChanged;
                }

                return _monitor;
            }
        }

        public virtual void RegisterAttributeTypes()
        {
            AttributeTypesToActionsDictionary.Add(typeof(MvxActivityPresentationAttribute), new MvxPresentationAttributeAction
            {
                ShowAction = (view, attribute, request) => ShowActivity(view, (MvxActivityPresentationAttribute)attribute, request),
                CloseAction = (viewModel, attribute) => CloseActivity(viewModel, (MvxActivityPresentationAttribute)attribute),
            });
        }

        public virtual void Show(MvxViewModelRequest request)
        {
            var viewType = GetViewType(request.ViewModelType);
            var attribute = GetPresentationAttribute(request);
            GetAction(attribute).ShowAction(viewType, attribute, request);
        }

        /// <summary>A hint goes to its handler first; a close hint that no handler took closes its view model.</summary>
        public virtual void ChangePresentation(MvxPresentationHint hint)
        {
            if (_hintHandlers.TryGetValue(hint.GetType(), out var handler) && handler(hint))
            {
                return;
            }

            if (hint is MvxClosePresentationHint closeHint)
            {
                Close(closeHint.ViewModelToClose);
                return;
            }

            MvxTrace.Warning("No handler for the presentation hint {0}", hint.GetType().Name);
        }

        /// <summary>Closes the view model's view as its attribute says (a view model without a view has nothing to close).</summary>
        public virtual void Close(IMvxViewModel viewModel)
        {
            MvxBasePresentationAttribute attribute;
            try
            {
                attribute = GetPresentationAttribute(new MvxViewModelInstanceRequest(viewModel));
            }
            catch (MvxException ex)
            {
                MvxTrace.Warning("Nothing to close for {0}: {1}", viewModel.GetType().Name, ex.Message);
                return;
            }

            if (!GetAction(attribute).CloseAction(viewModel, attribute))
            {
                MvxTrace.Warning("No view of {0} is shown to close", viewModel.GetType().Name);
            }
        }

        /// <summary>Registers the handler of one kind of hint; it returns whether it handled the hint.</summary>
        protected void AddPresentationHintHandler<THint>(Func<THint, bool> action)
            where THint : MvxPresentationHint
        {
            _hintHandlers[typeof(THint)] = hint => action((THint)hint);
        }

        public virtual MvxBasePresentationAttribute GetPresentationAttribute(MvxViewModelRequest request)
        {
            var viewType = GetViewType(request.ViewModelType);
            var attributes = viewType.GetCustomAttributes<MvxBasePresentationAttribute>(true).ToList();
            var attribute = attributes.Count > 1
                ? attributes.OfType<MvxFragmentPresentationAttribute>().FirstOrDefault(a => a.ActivityHostViewModelType == CurrentActivityViewModelType) ?? attributes[0]
                : attributes.FirstOrDefault() ?? CreatePresentationAttribute(request.ViewModelType, viewType);
            attribute.ViewType = viewType;
            attribute.ViewModelType = request.ViewModelType;
            return attribute;
        }

        /// <summary>The attribute of a view that declares none: an activity is shown as an activity.</summary>
        public virtual MvxBasePresentationAttribute CreatePresentationAttribute(Type viewModelType, Type viewType)
        {
            if (typeof(Activity).IsAssignableFrom(viewType))
            {
                return new MvxActivityPresentationAttribute();
            }

            throw new MvxException(viewType.FullName + " declares no presentation attribute and has no default one");
        }

        protected virtual Type GetViewType(Type viewModelType)
        {
            return ViewsContainer.GetViewType(viewModelType);
        }

        protected virtual void ShowActivity(Type view, MvxActivityPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var intent = CreateIntentForRequest(request);
            if (attribute.Extras != null)
            {
                intent.PutExtras(attribute.Extras);
            }

            ShowIntent(intent);
        }

        protected virtual Intent CreateIntentForRequest(MvxViewModelRequest request)
        {
            return ViewsContainer.GetIntentFor(request);
        }

        /// <summary>Starts the intent from the current activity (from the application without one).</summary>
        protected virtual void ShowIntent(Intent intent)
        {
            var activity = CurrentActivity;
            if (activity != null)
            {
                activity.StartActivity(intent);
            }
            else
            {
                Application.Context.StartActivity(intent.AddFlags(ActivityFlags.NewTask));
            }
        }

        /// <summary>Finishes the live activity that shows the view model.</summary>
        protected virtual bool CloseActivity(IMvxViewModel viewModel, MvxActivityPresentationAttribute attribute)
        {
            var activity = LiveActivities.LastOrDefault(a => (a as IMvxAndroidView)?.ViewModel == viewModel);
            if (activity == null)
            {
                return false;
            }

            activity.Finish();
            return true;
        }

        /// <summary>
        /// Shows the request once an activity of <paramref name="hostViewModelType"/> is on top: the
        /// live one is brought back (the activities above it finish), else a new one is started.
        /// </summary>
        protected void ShowHostActivity(Type hostViewModelType, MvxViewModelRequest pendingRequest)
        {
            _pendingRequest = pendingRequest;
            _pendingHostViewModelType = hostViewModelType;
            var host = LiveActivities.LastOrDefault(a => (a as IMvxAndroidView)?.ViewModel?.GetType() == hostViewModelType);
            if (host != null)
            {
                ShowIntent(new Intent(host, host.GetType()).AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop));
            }
            else
            {
                Show(new MvxViewModelRequest(hostViewModelType, null, null));
            }
        }

        protected virtual IMvxViewModel LoadViewModel(MvxViewModelRequest request)
        {
            return request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null
                ? instanceRequest.ViewModelInstance
                : Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null);
        }

        private MvxPresentationAttributeAction GetAction(MvxBasePresentationAttribute attribute)
        {
            for (var type = attribute.GetType(); type != null; type = type.BaseType)
            {
                if (AttributeTypesToActionsDictionary.TryGetValue(type, out var action))
                {
                    return action;
                }
            }

            throw new MvxException("The presenter has no action for " + attribute.GetType().Name);
        }

        private void OnActivityChanged(object sender, MvxActivityEventArgs e)
        {
            if (_pendingRequest == null || e.ActivityState != MvxActivityState.OnResume
                || (e.Activity as IMvxAndroidView)?.ViewModel?.GetType() != _pendingHostViewModelType)
            {
                return;
            }

            var request = _pendingRequest;
            _pendingRequest = null;
            Show(request);
        }
    }
}
