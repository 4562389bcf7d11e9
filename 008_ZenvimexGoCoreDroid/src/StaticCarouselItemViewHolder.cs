/*
 * Manually bound carousel tile holder, created by CarouselItemAdapter when it has no view holder
 * selector. The constructor looks up the child views once and wires click handlers that read the
 * bound item at click time, so they stay valid across recycling. OnBind stores the item, sizes the
 * tile, then refreshes image, text, icons, progress and badge from it. Image and metadata taps run
 * the item's select command with the item as parameter, while play and info run its meta command
 * with the matching flag.
 */
namespace Zenvimex.Go.Core.Droid
{
    using Android.Graphics;
    using Android.Support.V7.Widget;
    using Android.Views;
    using Android.Widget;
    using Zenvimex.Core;
    using MvvmCross.Platform;
    using Phoenix.Core;
    using Phoenix.Core.Carousels;
    using Phoenix.Platform.Droid;
    using Square.Picasso;
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Used as part of a RecyclerAdapter, this class represents a tile that can be bound to an <see cref="IPhxCatalogItemViewModel"/>.
    /// </summary>
    public class StaticCarouselItemViewHolder : RecyclerView.ViewHolder
    {
        private ImageView _imageView;
        private TextView _line1;
        private TextView _line2;
        private ImageView _entitlementIconView;
        private SimpleProgressBar _progressBar;
        private ImageView _playBtn;
        private ImageView _infoBtn;
        private TextView _carouselItemBadge;
        private View _metadata;

        /// <summary>
        /// Resolved from the MvvmCross container when the holder is built; its GetUrl result for an
        /// item image and pixel width is what Picasso loads.
        /// </summary>
        private ISizeImageLoader _imageURLCreator;

        private IPhxCatalogItemViewModel Item
        {
            get;
            set;
        }

        /// <summary>
        /// Null whenever the bound item is not the concrete PhxCatalogItemViewModel, and then each
        /// click handler passes a null command and does nothing.
        /// </summary>
        private PhxCatalogItemViewModel Tile
        {
            get
            {
                return Item as PhxCatalogItemViewModel;
            }
        }

        public StaticCarouselItemViewHolder()
            : base(null)
        {
        }
        
        public StaticCarouselItemViewHolder(View v)
            : base(v)
        {
            _imageURLCreator = Mvx.Resolve<ISizeImageLoader>();

            _line1 = v.FindViewById<TextView>(Resource.Id.carouselItemLine1);
            _line2 = v.FindViewById<TextView>(Resource.Id.carouselItemLine2);

            _imageView = v.FindViewById<ImageView>(Resource.Id.carouselItemImage);
            _entitlementIconView = v.FindViewById<ImageView>(Resource.Id.entitlementIcon);

            // PlayInfo tile controls
            _progressBar = v.FindViewById<SimpleProgressBar>(Resource.Id.progressBar);
            _playBtn = v.FindViewById<ImageView>(Resource.Id.playBtn);
            _infoBtn = v.FindViewById<ImageView>(Resource.Id.infoIcon);
            _carouselItemBadge = v.FindViewById<TextView>(Resource.Id.carouselItemBadge);
            _metadata = v.FindViewById(Resource.Id.metadataTxtArea);

            // Each of these views may be missing from a given layout, so handlers are attached
            // only to those found.
            if (_imageView != null)
            {
                // Attached once per holder; the lambda reads Tile when clicked, so it acts on the
                // item from the latest OnBind.
                _imageView.Click += (sender, args) =>
                    ExecuteCommandOnItem(Tile?.SelectCommand);
            }

            // MEWP tile controls
            if (_playBtn != null)
            {
                _playBtn.Click += (sender, args) =>
                    ExecuteMetaCommandOnItem(Tile?.MetaCommand, PhxCatalogItemMeta.Play);
            }
            
            if (_infoBtn != null)
            {
                _infoBtn.Click += (sender, args) =>
                    ExecuteMetaCommandOnItem(Tile?.MetaCommand, PhxCatalogItemMeta.MoreInfo);
            }

            if(_metadata != null)
            {
                _metadata.Click += (sender, args) =>
                    ExecuteCommandOnItem(Tile?.SelectCommand);
            }
        }
        
        /// <summary>
        /// Runs the command only when it is present and CanExecute accepts the same parameter, so a
        /// disabled command ignores the tap.
        /// </summary>
        protected virtual void ExecuteCommand(ICommand command, object item)
        {
            if (command == null)
            {
                return;
            }

            if (!command.CanExecute(item))
            {
                return;
            }

            command.Execute(item);
        }

        protected virtual void ExecuteCommandOnItem(ICommand command)
        {
            ExecuteCommand(command, Item);
        }

        /// <summary>
        /// Unlike ExecuteCommandOnItem, the parameter here is the meta flag, such as Play or
        /// MoreInfo, rather than the bound item.
        /// </summary>
        protected virtual void ExecuteMetaCommandOnItem(ICommand command, PhxCatalogItemMeta meta)
        {
            ExecuteCommand(command, meta);
        }

        public void OnBind(IPhxCatalogItemViewModel tile)
        {
            // Item is set first so click handlers on this recycled holder target the new tile at
            // once.
            Item = tile;

            // Sizing must come before RefreshTileImage, which derives the requested image width
            // from the layout width set here.
            ViewHolderUtils.SizeViewForItem(this.ItemView, tile);

            // Banner images fit inside the tile keeping their aspect ratio, all others are
            // stretched to fill it; the scale type is written only when it differs.
            if (tile.RenderMode == PhxCatalogItemRenderMode.Banner && _imageView.GetScaleType() != ImageView.ScaleType.FitCenter)
            {
                _imageView.SetScaleType(ImageView.ScaleType.FitCenter);
            }
            else if(tile.RenderMode != PhxCatalogItemRenderMode.Banner && _imageView.GetScaleType() != ImageView.ScaleType.FitXy)
            {
                _imageView.SetScaleType(ImageView.ScaleType.FitXy);
            }

            RefreshTileImage(tile);

            RefreshTileText(tile);

            if (this._entitlementIconView != null)
            {
                // Each visibility is set both ways so a recycled holder does not keep an icon from
                // its previous item.
                _entitlementIconView.Visibility = tile.ItemMeta.HasFlag(PhxCatalogItemMeta.NotEntitled) ? ViewStates.Visible : ViewStates.Gone;
            }

            // hide/show MEWP controls if necessary
            if (_infoBtn != null)
            {
                _infoBtn.Visibility = tile.ItemMeta.HasFlag(PhxCatalogItemMeta.MoreInfo) ? ViewStates.Visible : ViewStates.Gone;
            }

            if (_playBtn != null)
            {
                _playBtn.Visibility = tile.ItemMeta.HasFlag(PhxCatalogItemMeta.Play) ? ViewStates.Visible : ViewStates.Gone;
            }

            // progress bar
            RefreshProgressBar(tile);

            RefreshTileBadge(tile);
        }

        private void RefreshTileBadge(IPhxCatalogItemViewModel item)
        {
            if (_carouselItemBadge != null && item != null)
            {
                // The badge is shown only when marked visible and carrying text; otherwise it is
                // hidden so a recycled tile drops its old badge.
                if (item.Badge.Visible && !string.IsNullOrEmpty(item.Badge.Text))
                {
                    _carouselItemBadge.Text = item.Badge.Text;
                    _carouselItemBadge.SetBackgroundColor(item.Badge.BackgroundColor.ToGraphicsColor());
                    _carouselItemBadge.SetTextColor(item.Badge.TextColor.ToGraphicsColor());

                    _carouselItemBadge.Visibility = ViewStates.Visible;
                }
                else
                {
                    _carouselItemBadge.Visibility = ViewStates.Gone;
                }
            }
        }

        private void RefreshTileImage(IPhxCatalogItemViewModel item)
        {
            if (_imageView != null)
            {
                // Cancelling any pending Picasso load for this view first stops an earlier request
                // for a previous item from landing over the new image.
                Picasso.With(_imageView.Context).CancelRequest(_imageView);

                if (item.Image != null && !string.IsNullOrEmpty(item.Image.ImageUrl))
                {
                    if (item.Image.ImageSource.Provider() == ImageSourceProvider.Resource)
                    {
                        _imageView.FromResourceName(item.Image.ImageUrl);
                    }
                    else
                    {
                        // The requested width is the tile's layout width in pixels times the
                        // image's pixel scale, so 300 times 1.5 gives 450.
                        int width = (int)(ItemView.LayoutParameters.Width * item.Image.PixelScale);
                        Picasso.With(_imageView.Context).Load(_imageURLCreator.GetUrl(item.Image,
                            width, 0, 1)).Config(Bitmap.Config.Rgb565).Into(_imageView);
                    }
                }
                else
                {
                    // Clearing the bitmap keeps a recycled tile from showing the previous item's
                    // image when the new item has none.
                    _imageView.SetImageBitmap(null);
                }
            }
        }

        private void RefreshTileText(IPhxCatalogItemViewModel item)
        {
            _line1.Text = item.Line1;
            _line2.Text = item.Line2;
        }

        private void RefreshProgressBar(IPhxCatalogItemViewModel item)
        {
            try
            {
                if (_progressBar != null && item != null)
                {
                    _progressBar.SetProgress(item.Progress.Progress);
                    // A progress of zero or less hides the bar.
                    _progressBar.Visibility = item.Progress.Progress > 0 ? ViewStates.Visible : ViewStates.Gone;
                }
            }
            catch (Exception)
            {
                // Ignore as last possible step, we don't show the progress bar if we know it's unsafe to do so as it's just a UX improvement
            }
        }
    }
}
