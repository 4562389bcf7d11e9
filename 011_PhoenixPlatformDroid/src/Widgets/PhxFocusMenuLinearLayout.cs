using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Attributes;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// A menu laid out as a row or column of item views, one per item, each inflated with bindings
    /// from the template that the template selector gives the item and given the view id that the
    /// selector names (so focus rules can refer to it). Clicking an item's view runs ItemClick with
    /// the item. Where the focus goes when it leaves an item is up to the focus finder.
    /// </summary>
    public class PhxFocusMenuLinearLayout : LinearLayout
    {
        private readonly List<IMvxBindingContext> _itemContexts = new List<IMvxBindingContext>();
        private IMvxLayoutInflaterHolder _inflaterHolder;
        private IPhxTemplateSelector _templateSelector;
        private IPhxFocusFinder _focusFinder;
        private IEnumerable _itemsSource;

        public PhxFocusMenuLinearLayout(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public PhxFocusMenuLinearLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            _inflaterHolder = MvxAndroidBindingContextHelpers.Current()?.LayoutInflaterHolder;
        }

        protected PhxFocusMenuLinearLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The menu's items; a change of the collection rebuilds the item views.
        /// </summary>
        [MvxSetToNullAfterBinding]
        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                if (_itemsSource is INotifyCollectionChanged old)
                {
                    old.CollectionChanged -= OnItemsCollectionChanged;
                }

                _itemsSource = value;
                if (_itemsSource is INotifyCollectionChanged observed)
                {
                    observed.CollectionChanged += OnItemsCollectionChanged;
                }

                Refresh();
            }
        }

        public ICommand ItemClick { get; set; }

        public void SetTemplateSelector(IPhxTemplateSelector templateSelector)
        {
            _templateSelector = templateSelector;
        }

        public void SetFocusFinder(IPhxFocusFinder focusFinder)
        {
            _focusFinder = focusFinder;
        }

        /// <summary>
        /// Makes the item views again from the items (none without a template selector).
        /// </summary>
        public void Refresh()
        {
            var focusedIndex = FocusedChild == null ? -1 : IndexOfChild(FocusedChild);
            _itemContexts.ForEach(context => context.ClearAllBindings());
            _itemContexts.Clear();
            RemoveAllViews();
            if (_templateSelector == null || _itemsSource == null)
            {
                return;
            }

            foreach (var item in _itemsSource.Cast<object>())
            {
                var context = new MvxAndroidBindingContext(Context, _inflaterHolder, item);
                var view = context.BindingInflate(_templateSelector.GetItemLayoutId(_templateSelector.GetItemViewType(item)), this, false);
                var viewId = _templateSelector.GetItemId(item);
                if (viewId != NoId)
                {
                    view.Id = viewId;
                }

                view.Clickable = true;
                view.Click += (sender, e) => OnItemClick(item);
                _itemContexts.Add(context);
                AddView(view);
            }

            if (focusedIndex >= 0 && focusedIndex < ChildCount)
            {
                GetChildAt(focusedIndex).RequestFocus();
            }
        }

        public override View FocusSearch(View focused, FocusSearchDirection direction)
        {
            var found = base.FocusSearch(focused, direction);
            return _focusFinder == null ? found : _focusFinder.FocusSearch(this, direction, found);
        }

        private void OnItemClick(object item)
        {
            var command = ItemClick;
            if (command != null && command.CanExecute(item))
            {
                command.Execute(item);
            }
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }
    }
}
