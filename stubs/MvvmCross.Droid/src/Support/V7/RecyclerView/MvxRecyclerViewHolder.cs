// Stand-in for MvvmCross 5 (MvvmCross.Droid.Support.V7.RecyclerView): MvxRecyclerViewHolder, the holder
// of one item's view with its own binding context (the item is its data context) and the item's
// Click and LongClick commands.
using System;
using System.Windows.Input;
using Android.Runtime;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;

namespace MvvmCross.Droid.Support.V7.RecyclerView
{
    public interface IMvxRecyclerViewHolder : IMvxBindingContextOwner
    {
        object DataContext { get; set; }

        /// <summary>The view is back in the list: it shows its item again.</summary>
        void OnAttachedToWindow();

        /// <summary>The view left the list: its bindings let go of the item until it is back.</summary>
        void OnDetachedFromWindow();

        /// <summary>The holder is free for another item.</summary>
        void OnViewRecycled();
    }

    public class MvxRecyclerViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder, IMvxRecyclerViewHolder
    {
        private ICommand _click;
        private ICommand _longClick;
        private bool _clickSubscribed;
        private bool _longClickSubscribed;
        private object _cachedDataContext;

        public MvxRecyclerViewHolder(View itemView, IMvxAndroidBindingContext context)
            : base(itemView)
        {
            BindingContext = context;
        }

        protected MvxRecyclerViewHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get { return BindingContext.DataContext; }
            set { BindingContext.DataContext = value; }
        }

        /// <summary>Runs with the item when the item's view is clicked.</summary>
        public ICommand Click
        {
            get { return _click; }
            set
            {
                _click = value;
                if (value != null && !_clickSubscribed)
                {
                    _clickSubscribed = true;
                    ItemView.Click += OnItemViewClick;
                }
            }
        }

        public ICommand LongClick
        {
            get { return _longClick; }
            set
            {
                _longClick = value;
                if (value != null && !_longClickSubscribed)
                {
                    _longClickSubscribed = true;
                    ItemView.LongClick += OnItemViewLongClick;
                }
            }
        }

        public virtual void OnAttachedToWindow()
        {
            if (_cachedDataContext != null && DataContext == null)
            {
                DataContext = _cachedDataContext;
            }
        }

        public virtual void OnDetachedFromWindow()
        {
            _cachedDataContext = DataContext;
            DataContext = null;
        }

        public virtual void OnViewRecycled()
        {
            _cachedDataContext = null;
            DataContext = null;
        }

        /// <summary>Runs the command with the item (nothing without an item or when it cannot execute).</summary>
        protected virtual void ExecuteCommandOnItem(ICommand command)
        {
            var item = DataContext;
            if (command != null && item != null && command.CanExecute(item))
            {
                command.Execute(item);
            }
        }

        private void OnItemViewClick(object sender, EventArgs e)
        {
            ExecuteCommandOnItem(Click);
        }

        private void OnItemViewLongClick(object sender, View.LongClickEventArgs e)
        {
            ExecuteCommandOnItem(LongClick);
            e.Handled = LongClick != null;
        }
    }
}
