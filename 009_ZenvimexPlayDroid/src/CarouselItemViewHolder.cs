using System;
using System.Windows.Input;

using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using Phoenix.Core.Carousels;

namespace Zenvimex.Play.Droid
{
    /// <summary>
    /// The holder of a tile that its adapter fills by hand rather than by binding: the tile's first
    /// two lines of text and its image (at the landscape or portrait thumbnail width); a click runs
    /// the item click with the tile, and the tile grows by the focus scale while it has the focus.
    /// </summary>
    public class CarouselItemViewHolder : RecyclerView.ViewHolder
    {
        protected readonly float _focusScale;
        protected readonly int _landscapeImageWidth;
        protected readonly int _portraitImageWidth;
        protected TextView _title;
        protected TextView _subtitle;
        protected ImageView _tileImage;
        protected IPhxCatalogItemViewModel _dataContext;

        public CarouselItemViewHolder(View itemView, float focusScale, int landscapeImageWidth, int portraitImageWidth) : base(itemView)
        {
            _focusScale = focusScale;
            _landscapeImageWidth = landscapeImageWidth;
            _portraitImageWidth = portraitImageWidth;
            _title = itemView.FindViewById<TextView>(Resource.Id.ci_Line1);
            _subtitle = itemView.FindViewById<TextView>(Resource.Id.ci_Line2);
            _tileImage = itemView.FindViewById<ImageView>(Resource.Id.catalogitem_card_image);
            itemView.Click += ItemView_Click;
            itemView.FocusChange += ItemView_FocusChange;
        }

        /// <summary>Run with the tile when it is clicked.</summary>
        public ICommand ItemClick { get; set; }

        public virtual void OnBind(IPhxCatalogItemViewModel ctvm)
        {
            _dataContext = ctvm;
            if (_title != null)
            {
                _title.Text = ctvm?.Line1;
            }

            if (_subtitle != null)
            {
                _subtitle.Text = ctvm?.Line2;
            }

            var url = ctvm?.Image?.ImageUrl;
            if (_tileImage != null && !string.IsNullOrEmpty(url))
            {
                if (_tileImage.LayoutParameters != null)
                {
                    _tileImage.LayoutParameters.Width = ctvm.Image.AspectType == Phoenix.Core.ImageAspectType.PORTRAIT ? _portraitImageWidth : _landscapeImageWidth;
                }

                ZenvimexPicassoExtensions.PicassoWithAgent(ItemView.Context).Load(url).Into(_tileImage);
            }
        }

        protected virtual void ItemView_Click(object sender, EventArgs e)
        {
            if (_dataContext != null && ItemClick != null && ItemClick.CanExecute(_dataContext))
            {
                ItemClick.Execute(_dataContext);
            }
        }

        public virtual void OnViewAttachedToWindow()
        {
        }

        public virtual void OnViewDetachedFromWindow()
        {
        }

        /// <summary>A recycled holder lets go of its tile.</summary>
        public virtual void OnViewRecycled()
        {
            _dataContext = null;
        }

        void ItemView_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (_focusScale > 0)
            {
                ItemView.ScaleX = ItemView.ScaleY = e.HasFocus ? _focusScale : 1f;
            }
        }
    }
}
