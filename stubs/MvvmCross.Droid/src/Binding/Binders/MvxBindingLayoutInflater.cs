// Stand-in for MvvmCross 5 (MvvmCross.Binding.Droid.Binders): the layout inflater of binding
// inflation, which makes each view of a layout (short MvvmCross namespaces allowed) and binds the
// view's local:MvxBind text against the binding context's data context.
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using MvvmCross.Binding.Binders;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Platform;

namespace MvvmCross.Binding.Droid.Binders
{
    /// <summary>
    /// A clone of an inflater whose factory makes every view itself (after any factory the original
    /// had) and registers the view's bindings in the binding context, so that they follow the
    /// context's data context.
    /// </summary>
    internal sealed class MvxBindingLayoutInflater : LayoutInflater, LayoutInflater.IFactory2
    {
        private const string AppNamespace = "http://schemas.android.com/apk/res-auto";

        private readonly IMvxAndroidBindingContext _bindingContext;
        private readonly IFactory2 _originalFactory2;
        private readonly IFactory _originalFactory;

        public MvxBindingLayoutInflater(LayoutInflater original, Context context, IMvxAndroidBindingContext bindingContext)
            : base(original, context)
        {
            _bindingContext = bindingContext;
            _originalFactory2 = original.Factory2;
            _originalFactory = original.Factory;
            Factory2 = this;
        }

        public View OnCreateView(View parent, string name, Context context, IAttributeSet attrs)
        {
            var view = _originalFactory2?.OnCreateView(parent, name, context, attrs)
                ?? _originalFactory?.OnCreateView(name, context, attrs)
                ?? (name.Contains(".") ? CreateView(ExpandNamespace(name), null, attrs) : OnCreateView(parent, name, attrs));
            Bind(view, attrs);
            return view;
        }

        public View OnCreateView(string name, Context context, IAttributeSet attrs)
        {
            return OnCreateView(null, name, context, attrs);
        }

        /// <summary>"Mvx.MvxSomething" and the setup's other abbreviations become full class names.</summary>
        private static string ExpandNamespace(string name)
        {
            var dot = name.IndexOf('.');
            if (Mvx.TryResolve(out MvxViewNamespaceAbbreviations abbreviations)
                && abbreviations.Namespaces.TryGetValue(name.Substring(0, dot), out var fullNamespace))
            {
                return fullNamespace + name.Substring(dot);
            }

            return name;
        }

        private void Bind(View view, IAttributeSet attrs)
        {
            var bindingText = attrs?.GetAttributeValue(AppNamespace, "MvxBind");
            if (string.IsNullOrWhiteSpace(bindingText))
            {
                return;
            }

            foreach (var binding in Mvx.Resolve<IMvxBinder>().Bind(_bindingContext.DataContext, view, bindingText))
            {
                _bindingContext.RegisterBinding(view, binding);
            }
        }
    }

    /// <summary>
    /// The short namespaces that layouts may put before a class name (the setup's
    /// ViewNamespaceAbbreviations), registered by the setup.
    /// </summary>
    internal sealed class MvxViewNamespaceAbbreviations
    {
        public MvxViewNamespaceAbbreviations(IDictionary<string, string> namespaces)
        {
            Namespaces = new Dictionary<string, string>(namespaces);
        }

        public IReadOnlyDictionary<string, string> Namespaces { get; }
    }
}
