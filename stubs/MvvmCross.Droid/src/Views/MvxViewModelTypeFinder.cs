// Stand-in for MvvmCross 5 (MvvmCross.Core.Views's view model type finder): which view model type a
// view shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Binding.Extensions;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;

namespace MvvmCross.Droid.Views
{
    /// <summary>
    /// A view shows the type of its (most derived) ViewModel property when that is a class; else the
    /// view model of its name in the view model assemblies ("LoginView" or "LoginActivity" shows
    /// "LoginViewModel"). The setup registers one over its view model assemblies.
    /// </summary>
    internal sealed class MvxViewModelTypeFinder
    {
        private static readonly string[] ViewSuffixes = { "View", "Activity", "Fragment" };

        private readonly Dictionary<string, Type> _viewModelsByName = new Dictionary<string, Type>();

        public MvxViewModelTypeFinder(IEnumerable<Assembly> viewModelAssemblies)
        {
            foreach (var type in viewModelAssemblies.Distinct().SelectMany(a => a.CreatableTypes()).Where(t => typeof(IMvxViewModel).IsAssignableFrom(t)))
            {
                _viewModelsByName.TryAdd(type.Name, type);
            }
        }

        /// <summary>The view model type of <paramref name="viewType"/>, through the registered finder when there is one.</summary>
        public static Type Find(Type viewType)
        {
            var declared = viewType.FindBindableProperty("ViewModel")?.PropertyType;
            if (declared != null && declared.IsClass && typeof(IMvxViewModel).IsAssignableFrom(declared))
            {
                return declared;
            }

            return Mvx.TryResolve(out MvxViewModelTypeFinder finder) ? finder.FindByName(viewType) : null;
        }

        private Type FindByName(Type viewType)
        {
            var name = viewType.Name;
            foreach (var suffix in ViewSuffixes.Where(s => name.EndsWith(s, StringComparison.Ordinal)))
            {
                if (_viewModelsByName.TryGetValue(name.Substring(0, name.Length - suffix.Length) + "ViewModel", out var viewModelType))
                {
                    return viewModelType;
                }
            }

            return null;
        }
    }
}
