// Stand-in for MvvmCross 5 (MvvmCross.Droid.Views): the views container of Android: which view shows
// which view model, the intent that starts an activity for a view model request, and the view model
// that an activity loads from its intent.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Exceptions;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Droid.Views
{
    public interface IMvxAndroidViewsContainer
    {
        void Add(Type viewModelType, Type viewType);

        void AddAll(IDictionary<Type, Type> viewModelViewLookup);

        /// <summary>The view of the view model type (or of its nearest base type that has one).</summary>
        Type GetViewType(Type viewModelType);

        /// <summary>The view model an activity shows: the one its intent carries or requests, else a new <paramref name="viewModelTypeHint"/>.</summary>
        IMvxViewModel Load(Intent intent, IMvxBundle savedState, Type viewModelTypeHint);

        Intent GetIntentFor(MvxViewModelRequest request);

        /// <summary>Forgets a view model handed to an activity by <see cref="GetIntentFor"/>.</summary>
        void RemoveSubViewModelWithKey(int key);
    }

    /// <summary>
    /// An intent for a loaded view model (an instance request) carries a key to the instance, held
    /// here until its activity finishes; any other request travels in the intent's extras (view
    /// model type, parameters, presentation values) and is loaded by the activity through
    /// IMvxViewModelLoader.
    /// </summary>
    public class MvxAndroidViewsContainer : IMvxAndroidViewsContainer
    {
        public const string ExtrasKey = "MvxLaunchData";
        public const string SubViewModelKey = "MvxSubViewModelKey";

        private readonly object _lock = new object();
        private readonly Dictionary<Type, Type> _viewTypes = new Dictionary<Type, Type>();
        private readonly Dictionary<int, IMvxViewModel> _subViewModels = new Dictionary<int, IMvxViewModel>();
        private int _nextSubViewModelKey;

        public MvxAndroidViewsContainer(Context applicationContext)
        {
            ApplicationContext = applicationContext;
        }

        protected Context ApplicationContext { get; }

        public virtual void Add(Type viewModelType, Type viewType)
        {
            lock (_lock)
            {
                _viewTypes[viewModelType] = viewType;
            }
        }

        public virtual void AddAll(IDictionary<Type, Type> viewModelViewLookup)
        {
            foreach (var pair in viewModelViewLookup)
            {
                Add(pair.Key, pair.Value);
            }
        }

        public virtual Type GetViewType(Type viewModelType)
        {
            lock (_lock)
            {
                for (var type = viewModelType; type != null; type = type.BaseType)
                {
                    if (_viewTypes.TryGetValue(type, out var viewType))
                    {
                        return viewType;
                    }
                }
            }

            throw new MvxException("No view shows " + viewModelType?.FullName);
        }

        public virtual Intent GetIntentFor(MvxViewModelRequest request)
        {
            var intent = new Intent(ApplicationContext, GetViewType(request.ViewModelType));
            if (request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null)
            {
                lock (_lock)
                {
                    var key = ++_nextSubViewModelKey;
                    _subViewModels[key] = instanceRequest.ViewModelInstance;
                    intent.PutExtra(SubViewModelKey, key);
                }
            }
            else
            {
                var launchData = new Bundle();
                launchData.PutString("type", request.ViewModelType.AssemblyQualifiedName);
                launchData.PutBundle("parameters", ToBundle(request.ParameterValues));
                launchData.PutBundle("presentation", ToBundle(request.PresentationValues));
                intent.PutExtra(ExtrasKey, launchData);
            }

            return intent.AddFlags(ActivityFlags.NewTask);
        }

        public virtual IMvxViewModel Load(Intent intent, IMvxBundle savedState, Type viewModelTypeHint)
        {
            var extras = intent?.Extras;
            if (extras != null && extras.ContainsKey(SubViewModelKey))
            {
                lock (_lock)
                {
                    if (_subViewModels.TryGetValue(extras.GetInt(SubViewModelKey), out var viewModel))
                    {
                        return viewModel;
                    }
                }

                MvxTrace.Warning("The view model handed to {0} is gone; loading a new one", intent.Component?.ClassName);
            }

            var request = ReadRequest(extras?.GetBundle(ExtrasKey)) ?? DefaultRequest(viewModelTypeHint);
            if (request == null)
            {
                MvxTrace.Trace("No view model for {0}: its intent requests none and the view names no concrete type", intent?.Component?.ClassName);
                return null;
            }

            return Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request, savedState);
        }

        public virtual void RemoveSubViewModelWithKey(int key)
        {
            lock (_lock)
            {
                _subViewModels.Remove(key);
            }
        }

        private static MvxViewModelRequest ReadRequest(Bundle launchData)
        {
            var typeName = launchData?.GetString("type");
            if (typeName == null)
            {
                return null;
            }

            var type = Type.GetType(typeName) ?? throw new MvxException("Unknown view model type " + typeName);
            return new MvxViewModelRequest(type, new MvxBundle(FromBundle(launchData.GetBundle("parameters"))), new MvxBundle(FromBundle(launchData.GetBundle("presentation"))));
        }

        private static MvxViewModelRequest DefaultRequest(Type viewModelType)
        {
            return viewModelType == null || viewModelType.IsAbstract || viewModelType.IsInterface
                ? null
                : new MvxViewModelRequest(viewModelType, null, null);
        }

        private static Bundle ToBundle(IDictionary<string, string> values)
        {
            var bundle = new Bundle();
            foreach (var pair in values ?? new Dictionary<string, string>())
            {
                bundle.PutString(pair.Key, pair.Value);
            }

            return bundle;
        }

        private static IDictionary<string, string> FromBundle(Bundle bundle)
        {
            return bundle == null
                ? new Dictionary<string, string>()
                : bundle.KeySet().ToDictionary(key => key, key => bundle.GetString(key));
        }
    }
}
