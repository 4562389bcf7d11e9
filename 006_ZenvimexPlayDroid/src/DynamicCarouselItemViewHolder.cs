/*
 * Keeps a recycled carousel tile in step with its bound view model. On each bind it drops the
 * previous listener and subscribes to the new tile's Image, Asset and Progress changes. Each
 * subscription re-runs the matching SetImage, SetTitleInfo or SetProgress on _dataContext. The
 * listener is cleared on recycle and dispose, so a reused holder never reacts to a tile it no
 * longer shows.
 */
using System;
using Android.Views;
using Cirrious.MvvmCross.ViewModels;
using Zenvimex.Core;
using System.Linq.Expressions;
using Phoenix.Core;

namespace Zenvimex.Play.Droid
{
    public class DynamicCarouselItemViewHolder : CarouselItemViewHolder
    {
        private MvxPropertyChangedListener _tileChangeListener;

        public DynamicCarouselItemViewHolder(Android.Views.View itemView, float focusScale, int landscapeImageWidth, int portraitImageWidth) : base(itemView, focusScale, landscapeImageWidth, portraitImageWidth)
        {
        }

        public override void OnBind(CarouselTileViewModel ctvm){
            base.OnBind(ctvm);
            // Cleared on every bind, including a null one, so a holder rebound without a tile
            // keeps no subscription from before.
            ClearTileListener();
            if(ctvm != null)
            {
                _tileChangeListener = new MvxPropertyChangedListener(ctvm);
                _tileChangeListener.Listen<ImageInfo>(() => _dataContext.Image, () => {
                    SetImage(_dataContext);
                });

                _tileChangeListener.Listen<AssetBase>(() => _dataContext.Asset, () => {
					SetTitleInfo(_dataContext);
				});

                _tileChangeListener.Listen<double>(() => _dataContext.Progress, () => {
					SetProgress(_dataContext);
				});
            }
        }

		public override void OnViewRecycled()
		{
            ClearTileListener();
            base.OnViewRecycled();
		}

        private void ClearTileListener(){
            if(_tileChangeListener != null){
                _tileChangeListener.Clear();
                _tileChangeListener = null;
            }
        }

		protected override void Dispose(bool isDisposing) 
        {
            ClearTileListener();
            base.Dispose(isDisposing);
		}
    }
}
