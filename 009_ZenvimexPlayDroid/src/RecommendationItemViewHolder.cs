/*
 * A carousel view holder that draws recommendation cards and hands every other kind of item to the
 * base holder. For a recommendation it fills three text lines and two images and widens the card
 * root to make room for the focus zoom. It keeps the view model in _dataContext so click and
 * attach events can reach it. When attached, it posts the item's impression runnable after
 * IMPRESSION_DELAY_MS, and detaching cancels it. A recommendation is therefore reported as seen
 * only if its card stays attached for that long.
 */
using System;

using Android.Graphics.Drawables;
using Android.Widget;
using Android.Views;

using Phoenix.Platform.Droid;
using Phoenix.Core.Carousels;

namespace Zenvimex.Play.Droid
{
    public class RecommendationItemViewHolder : CarouselItemViewHolder
    {
        protected ViewGroup _root;
        protected TextView _line3;
        protected ImageView _tileIcon;

        public RecommendationItemViewHolder(View itemView, float focusScale)  : base(itemView, focusScale, 0, 0)
        {
            _root = (ViewGroup)itemView.FindViewById(Resource.Id.catalogitem_card_root);
            _line3 = (TextView)itemView.FindViewById(Resource.Id.ci_Line3);
            _tileIcon = (ImageView)itemView.FindViewById(Resource.Id.catalogitem_card_tileicon);
        }
        
        /// <summary>
        /// Only recommendation view models take the custom path; any other view model is bound by
        /// the base class unchanged.
        /// </summary>
        public override void OnBind(IPhxCatalogItemViewModel ctvm)
        {
            if (ctvm is RecommendationCatalogItemViewModel)
            {
                OnRecommendationBind(ctvm as RecommendationCatalogItemViewModel);
            }
            else
            {
                base.OnBind(ctvm);
            }
        }

        private void OnRecommendationBind(RecommendationCatalogItemViewModel ctvm)
        {
            if (_title != null)
            {
                _title.Text = ctvm.Line1;
            }

            if (_subtitle != null)
            {
                _subtitle.Text = ctvm.Line2;
            }

            if (_line3 != null)
            {
                _line3.Text = ctvm.Line3;
            }

            if (_tileImage != null)
            {
                _tileImage.SetImageDrawable(ctvm.TileDrawable);
            }

            if (_tileIcon != null)
            {
                _tileIcon.SetImageDrawable(ctvm.IconDrawable);
            }

            // Adjust padding
            int hPadding = (int)((_focusScale - 1) * ctvm.Width / 4);
            // Side padding is a quarter of the width growth under focus. For example, a focusScale
            // of 1.2 and a width of 400 give 0.2 * 400 / 4 = 20 px a side, while top and bottom
            // padding are kept.
            _root.SetPadding(hPadding, _root.PaddingTop, hPadding, _root.PaddingBottom);
            
            // Adjust width
            var lp = _root.LayoutParameters;
            // The root grows by the padding on both sides; with the numbers above it becomes 400 +
            // 40 = 440 px.
            lp.Width = ctvm.Width + (hPadding * 2);
            _root.LayoutParameters = lp;

            // Pin
            _dataContext = ctvm;
        }

        protected override void ItemView_Click(object sender, EventArgs e)
        {
            // A click on a recommendation card runs only the custom handler, and the base click
            // handling is not called for any card.
            if (_dataContext is RecommendationCatalogItemViewModel)
            {
                RecommendationCatalogItemViewModel ctvm = _dataContext as RecommendationCatalogItemViewModel;
                ctvm.CustomClickCommandExecute();
            }
        }

        public override void OnViewAttachedToWindow()
        {
            if (_dataContext is RecommendationCatalogItemViewModel)
            {
                RecommendationCatalogItemViewModel ctvm = _dataContext as RecommendationCatalogItemViewModel;

                // The pending callback is removed first, so re-attaching never queues a second
                // impression for the same card.
                ItemView.Handler.RemoveCallbacks(ctvm.ImpressionRunnable);
                ItemView.Handler.PostDelayed(ctvm.ImpressionRunnable, RecommendationsBridgeService.IMPRESSION_DELAY_MS);
            }
        }

        public override void OnViewDetachedFromWindow()
        {
            if (_dataContext is RecommendationCatalogItemViewModel)
            {
                RecommendationCatalogItemViewModel ctvm = _dataContext as RecommendationCatalogItemViewModel;

                // Detaching before the delay ends cancels the impression; a card scrolled past
                // quickly is never reported.
                ItemView.Handler.RemoveCallbacks(ctvm.ImpressionRunnable);
            }
        }
    }
}
