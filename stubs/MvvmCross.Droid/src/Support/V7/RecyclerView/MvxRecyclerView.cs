// Stand-in for MvvmCross 5 (MvvmCross.Droid.Support.V7.RecyclerView): MvxRecyclerView, a recycler view
// with an MvxRecyclerAdapter (a vertical list unless given another layout manager) whose item
// template comes from local:MvxItemTemplate or local:MvxTemplateSelector.
using System;
using System.Collections;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using MvvmCross.Binding.Attributes;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Platform.Exceptions;

namespace MvvmCross.Droid.Support.V7.RecyclerView
{
    public class MvxRecyclerView : Android.Support.V7.Widget.RecyclerView
    {
        public MvxRecyclerView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0, new MvxRecyclerAdapter())
        {
        }

        public MvxRecyclerView(Context context, IAttributeSet attrs, int defStyle)
            : this(context, attrs, defStyle, new MvxRecyclerAdapter())
        {
        }

        public MvxRecyclerView(Context context, IAttributeSet attrs, int defStyle, IMvxRecyclerAdapter adapter)
            : base(context, attrs, defStyle)
        {
            // This is a plain LinearLayoutManager, whereas MvvmCross sets its
            // MvxGuardedLinearLayoutManager here.
            SetLayoutManager(new LinearLayoutManager(context));
            if (adapter == null)
            {
                return;
            }

            adapter.ItemTemplateSelector = CreateTemplateSelector(attrs);
            Adapter = adapter;
        }

        protected MvxRecyclerView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>A new adapter takes over the items, template selector and commands of the one it replaces.</summary>
        public new IMvxRecyclerAdapter Adapter
        {
            get { return GetAdapter() as IMvxRecyclerAdapter; }
            set
            {
                var old = Adapter;
                if (ReferenceEquals(old, value))
                {
                    return;
                }

                if (old != null && value != null)
                {
                    value.ItemsSource = value.ItemsSource ?? old.ItemsSource;
                    value.ItemClick = value.ItemClick ?? old.ItemClick;
                    value.ItemLongClick = value.ItemLongClick ?? old.ItemLongClick;
                    if (value.ItemTemplateSelector is MvxDefaultTemplateSelector && value.ItemTemplateId == 0)
                    {
                        value.ItemTemplateSelector = old.ItemTemplateSelector;
                    }

                    old.ItemsSource = null;
                }

                SetAdapter((Android.Support.V7.Widget.RecyclerView.Adapter)value);
            }
        }

        [MvxSetToNullAfterBinding]
        public IEnumerable ItemsSource
        {
            get { return Adapter?.ItemsSource; }
            set { Adapter.ItemsSource = value; }
        }

        public int ItemTemplateId
        {
            get { return Adapter.ItemTemplateId; }
            set { Adapter.ItemTemplateId = value; }
        }

        public IMvxTemplateSelector ItemTemplateSelector
        {
            get { return Adapter.ItemTemplateSelector; }
            set { Adapter.ItemTemplateSelector = value; }
        }

        public ICommand ItemClick
        {
            get { return Adapter.ItemClick; }
            set { Adapter.ItemClick = value; }
        }

        public ICommand ItemLongClick
        {
            get { return Adapter.ItemLongClick; }
            set { Adapter.ItemLongClick = value; }
        }

        /// <summary>
        /// local:MvxTemplateSelector names a selector class (made with its parameterless constructor,
        /// its ItemTemplateId set from local:MvxItemTemplate); without it, the item template alone.
        /// </summary>
        private static IMvxTemplateSelector CreateTemplateSelector(IAttributeSet attrs)
        {
            var itemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(null, attrs);
            var selectorName = MvxAttributeHelpers.ReadString(attrs, "MvxTemplateSelector");
            if (string.IsNullOrEmpty(selectorName))
            {
                return new MvxDefaultTemplateSelector(itemTemplateId);
            }

            // When Type.GetType fails, this searches every loaded assembly, so a name without its
            // assembly part is still found. MvvmCross uses Type.GetType alone, which then finds
            // only types of the calling assembly or the core library.
            var selectorType = Type.GetType(selectorName)
                ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(selectorName)).FirstOrDefault(t => t != null);
            if (selectorType == null || !typeof(IMvxTemplateSelector).IsAssignableFrom(selectorType))
            {
                // MvvmCross throws InvalidOperationException here, not MvxException.
                throw new MvxException("local:MvxTemplateSelector names no template selector: " + selectorName);
            }

            var selector = (IMvxTemplateSelector)Activator.CreateInstance(selectorType);
            selector.ItemTemplateId = itemTemplateId;
            return selector;
        }
    }
}
