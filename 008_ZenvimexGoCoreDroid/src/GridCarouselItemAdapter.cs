/*
 * Adapter for a grid that shows the items of one catalog. The ItemsSource setter accepts a
 * sequence of catalog view models, keeps only the first, and feeds that catalog's Items to the
 * base adapter. A weak subscription to the catalog's Items property feeds the base again whenever
 * that property changes. The subscription is dropped on each new source and on dispose.
 */
namespace Zenvimex.Go.Core.Droid
{
    using Zenvimex.Core.Carousels;
    using MvvmCross.Platform.WeakSubscription;
    using Phoenix.Core.Carousels;
    using Phoenix.Platform.Droid;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using MvvmCross.Binding.Droid.BindingContext;

    public class GridCarouselItemAdapter : CarouselItemAdapter
    {
        private MvxNotifyPropertyChangedEventSubscription _catalogSubscriptionToken;

        public GridCarouselItemAdapter(IPhxTemplateSelector templateSelector, IPhxViewHolderSelector viewHolderSelector, IMvxAndroidBindingContext androidBindingContext)
            : base(templateSelector, viewHolderSelector, androidBindingContext)
        {
        }

        public GridCarouselItemAdapter(IPhxTemplateSelector templateSelector, IMvxAndroidBindingContext androidBindingContext)
            : base(templateSelector, androidBindingContext)
        {
        }

        public GridCarouselItemAdapter(IPhxTemplateSelector templateSelector)
            : base(templateSelector)
        {
        }

        public override IEnumerable ItemsSource
        {
            get
            {
                // Returns what the base holds, which is the first catalog's Items rather than the
                // sequence that was assigned.
                return base.ItemsSource;
            }
            set
            {
                // The previous subscription is disposed first so a catalog that is no longer shown
                // stops pushing its Items into this adapter.
                if (_catalogSubscriptionToken != null)
                {
                    _catalogSubscriptionToken.Dispose();
                    _catalogSubscriptionToken = null;
                }

                if (value is IEnumerable<IPhxCatalogViewModel>)
                {
                    IPhxCatalogViewModel c = (value as IEnumerable<IPhxCatalogViewModel>).FirstOrDefault();
                    if (c != null)
                    {
                        CatalogViewModel catalogViewModel = c as CatalogViewModel;
                        if (catalogViewModel != null)
                        {
                            // The token is kept in a field so the weak subscription stays in place
                            // while this catalog is the source.
                            _catalogSubscriptionToken = catalogViewModel.WeakSubscribe(() => catalogViewModel.Items, OnGridCatalogItemsChanged);
                            base.ItemsSource = catalogViewModel.Items;
                        }
                        else
                        {
                            base.ItemsSource = null;
                        }
                    }
                    else
                    {
                        base.ItemsSource = null;
                    }
                }
                else
                {
                    // A source of any other element type, like an empty sequence or a first
                    // catalog of another class, clears the list.
                    base.ItemsSource = null;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            
            if (_catalogSubscriptionToken != null)
            {
                _catalogSubscriptionToken.Dispose();
                _catalogSubscriptionToken = null;
            }
        }

        private void OnGridCatalogItemsChanged(object sender, PropertyChangedEventArgs e)
        {
            CatalogViewModel catalogViewModel = sender as CatalogViewModel;
            if (catalogViewModel != null)
            {
                // Writes base.ItemsSource directly rather than through the overridden setter,
                // which expects the catalog sequence and would dispose this very subscription.
                base.ItemsSource = catalogViewModel.Items;
            }
        }
    }
}
