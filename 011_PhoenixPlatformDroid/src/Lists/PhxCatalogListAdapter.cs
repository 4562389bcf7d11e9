using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Platform.WeakSubscription;
using Phoenix.Core.Carousels;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The adapter of a list of catalog rows. A row's template depends on its tiles (an empty row
    /// has its own), so when a row's tiles arrive or change kind (its ItemCount or ItemRenderHint
    /// changes) the row is laid out again and may take another template.
    /// </summary>
    public class PhxCatalogListAdapter : PhxBaseCatalogAdapter
    {
        private readonly List<IDisposable> _rowSubscriptions = new List<IDisposable>();

        public PhxCatalogListAdapter(IPhxTemplateSelector templateSelector, IPhxViewHolderSelector viewHolderSelector, IMvxAndroidBindingContext androidBindingContext = null)
            : base(templateSelector, viewHolderSelector, androidBindingContext)
        {
        }

        protected override void SetItemsSource(IEnumerable value)
        {
            base.SetItemsSource(value);
            WatchRows();
        }

        protected override void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsSourceCollectionChanged(sender, e);
            WatchRows();
        }

        private void WatchRows()
        {
            _rowSubscriptions.ForEach(subscription => subscription.Dispose());
            _rowSubscriptions.Clear();
            if (ItemsSource == null)
            {
                return;
            }

            foreach (var row in ItemsSource.OfType<IPhxCatalogViewModel>().OfType<INotifyPropertyChanged>().Distinct())
            {
                _rowSubscriptions.Add(row.WeakSubscribe(OnRowPropertyChanged));
            }
        }

        private void OnRowPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName != nameof(IPhxCatalogViewModel.ItemCount) && e.PropertyName != nameof(IPhxCatalogViewModel.ItemRenderHint))
            {
                return;
            }

            var position = ItemsSource?.Cast<object>().ToList().IndexOf(sender) ?? -1;
            if (position >= 0)
            {
                NotifyItemChanged(position);
            }
        }
    }
}
