// Stand-in for Xamarin.Android's Android.Views.LayoutInflater: builds views from a part's layout XML
// (Resources/layout/NAME.xml, embedded in its assembly). Element names are Android widget names or
// full class names (namespace matched case-insensitively, or a [Register] name); a view is made with
// its (Context, IAttributeSet) constructor, after the Factory2/Factory hook had its chance.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public partial class LayoutInflater : Java.Lang.Object
    {
        static readonly string[] Prefixes = { "android.widget.", "android.webkit.", "android.app." };

        protected LayoutInflater(Context context)
        {
            Context = context;
        }

        protected LayoutInflater(LayoutInflater original, Context newContext)
        {
            Context = newContext;
            Factory = original.Factory;
            Factory2 = original.Factory2;
        }

        public Context Context { get; }

        public IFactory Factory { get; set; }

        public IFactory2 Factory2 { get; set; }

        public static LayoutInflater From(Context context)
        {
            // When the context has no inflater service, Android throws an AssertionError; this
            // stub's cast yields null.
            return (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
        }

        internal static LayoutInflater Create(Context context)
        {
            return new LayoutInflater(context);
        }

        public virtual LayoutInflater CloneInContext(Context newContext)
        {
            // Android's LayoutInflater is abstract, and each subclass supplies CloneInContext;
            // here it builds a plain LayoutInflater that carries over both factories.
            return new LayoutInflater(this, newContext);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        /// <summary>
        /// Builds the layout's views; with a root, the layout's parameters come from it and, when
        /// attached, the views go into it (and the root is returned).
        /// </summary>
        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var element = Resources.Layout(resource).Root;
            var fragments = new List<KeyValuePair<View, XElement>>();
            View result;
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                {
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                }

                InflateChildren(element, root, fragments);
                result = root;
            }
            else
            {
                var view = CreateViewFromTag(root, element, fragments);
                var attrs = new XmlAttributeSet(element);
                if (root != null)
                {
                    var @params = root.GenerateLayoutParams(attrs);
                    if (attachToRoot)
                    {
                        root.AddView(view, @params);
                    }
                    else
                    {
                        view.LayoutParameters = @params;
                    }
                }

                result = attachToRoot && root != null ? root : view;
            }

            foreach (var fragment in fragments)
            {
                FragmentTag.Add(Context, fragment.Key, fragment.Value);
            }

            return result;
        }

        View CreateViewFromTag(ViewGroup parent, XElement element, List<KeyValuePair<View, XElement>> fragments)
        {
            var name = element.Name.LocalName;
            var attrs = new XmlAttributeSet(element);
            if (name == "view")
            {
                name = attrs.ClassAttribute;
            }

            View view;
            if (name == "fragment")
            {
                // In Android the activity's factory turns a fragment tag into the fragment's own
                // view. Here the tag becomes a FrameLayout before the factories run, and it goes
                // with its element to FragmentTag.Add once the whole layout is built.
                view = new Android.Widget.FrameLayout(Context, attrs);
                fragments.Add(new KeyValuePair<View, XElement>(view, element));
                return view;
            }

            view = Factory2?.OnCreateView(parent, name, Context, attrs) ?? Factory?.OnCreateView(name, Context, attrs);
            if (view == null)
            {
                view = name.Contains(".") ? CreateView(name, null, attrs) : OnCreateView(parent, name, attrs);
            }

            if (view is ViewGroup group)
            {
                InflateChildren(element, group, fragments);
            }

            view.FinishInflate();
            return view;
        }

        void InflateChildren(XElement element, ViewGroup parent, List<KeyValuePair<View, XElement>> fragments)
        {
            foreach (var child in element.Elements())
            {
                switch (child.Name.LocalName)
                {
                    case "requestFocus":
                        parent.RequestFocus();
                        break;
                    case "include":
                        Include(child, parent);
                        break;
                    default:
                        var view = CreateViewFromTag(parent, child, fragments);
                        parent.AddView(view, parent.GenerateLayoutParams(new XmlAttributeSet(child)));
                        break;
                }
            }
        }

        /// <summary>
        /// &lt;include layout="@layout/x"/&gt;: the layout's views, with the include's id and size when given.
        /// </summary>
        void Include(XElement include, ViewGroup parent)
        {
            var attrs = new XmlAttributeSet(include);
            var layout = Resources.ReferenceId(attrs.GetAttributeValue(null, "layout"));
            if (Resources.Layout(layout).Root.Name.LocalName == "merge")
            {
                Inflate(layout, parent, true);
                return;
            }

            var view = Inflate(layout, parent, false);
            var id = attrs.GetIdAttributeResourceValue(View.NoId);
            if (id != View.NoId)
            {
                view.Id = id;
            }

            if (attrs.GetAttributeValue(Resources.AndroidNamespace, "layout_width") != null && attrs.GetAttributeValue(Resources.AndroidNamespace, "layout_height") != null)
            {
                view.LayoutParameters = parent.GenerateLayoutParams(attrs);
            }

            var visibility = attrs.GetAttributeValue(Resources.AndroidNamespace, "visibility");
            if (visibility != null)
            {
                view.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            }

            parent.AddView(view);
        }

        protected virtual View OnCreateView(View parent, string name, IAttributeSet attrs)
        {
            return OnCreateView(name, attrs);
        }

        /// <summary>
        /// A view by short name: android.widget, android.webkit and android.app, then android.view.
        /// </summary>
        protected virtual View OnCreateView(string name, IAttributeSet attrs)
        {
            foreach (var prefix in Prefixes)
            {
                var view = TryCreate(prefix + name, attrs);
                if (view != null)
                {
                    return view;
                }
            }

            return CreateView(name, "android.view.", attrs);
        }

        public View CreateView(string name, string prefix, IAttributeSet attrs)
        {
            return TryCreate((prefix ?? string.Empty) + name, attrs) ?? throw new InflateException(attrs.PositionDescription + ": Error inflating class " + (prefix ?? string.Empty) + name);
        }

        View TryCreate(string fullName, IAttributeSet attrs)
        {
            var type = ComponentTypes.Find(fullName);
            if (type == null || !typeof(View).IsAssignableFrom(type) || type.IsAbstract)
            {
                return null;
            }

            var withAttrs = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context), typeof(IAttributeSet) }, null);
            try
            {
                // Android needs the (Context, IAttributeSet) constructor and fails the inflation
                // without it. This stub falls back to a (Context) constructor, so the view then
                // gets none of its layout attributes.
                return withAttrs != null ? (View)withAttrs.Invoke(new object[] { Context, attrs }) : (View)Activator.CreateInstance(type, Context);
            }
            catch (TargetInvocationException e)
            {
                throw new InflateException(attrs.PositionDescription + ": Error inflating class " + fullName + ": " + e.InnerException?.Message, e.InnerException);
            }
        }

        public partial interface IFactory : IJavaObject
        {
            View OnCreateView(string name, Context context, IAttributeSet attrs);
        }

        public partial interface IFactory2 : IFactory
        {
            View OnCreateView(View parent, string name, Context context, IAttributeSet attrs);
        }
    }

    public partial class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message)
        {
        }

        public InflateException(string message, System.Exception cause) : base(message, cause)
        {
        }
    }
}
