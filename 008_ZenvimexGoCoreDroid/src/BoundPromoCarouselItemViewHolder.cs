/*
 * Hosts an embedded player inside a promo carousel cell and hands the cell's player_holder frame
 * to the resolved IDroidPlayerCoordinator as the cell enters and leaves the window. BeforeBind
 * stores the incoming data context so that OnAttachedToWindow can register the holder for that
 * owner. Attaching opens a gate that lets bound PlayerViewModel changes request an embedded
 * player. Detaching releases the playback session, clears the registration and closes the gate
 * again.
 */
using System;
using System.Linq.Expressions;
using Android.Views;
using Android.Widget;
using Zenvimex.Core;
using Zenvimex.Core.Carousels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;

namespace Zenvimex.Go.Core.Droid
{
    public class BoundPromoCarouselItemViewHolder : BoundCarouselItemViewHolder, Phoenix.Platform.Droid.IPhxViewHolder
    {
        private object _pendingDataContext;
        private bool _attached;
        private FrameLayout _playerHolder;
        private Zenvimex.Core.PlayerViewModel _playerViewModel;
        
        private readonly IDroidPlayerCoordinator _playerCoordinator;
        
        private string Id;
        public Zenvimex.Core.PlayerViewModel PlayerViewModel {
              get { return _playerViewModel; }
            // While detached, the incoming value is dropped and not stored, so the getter keeps
            // the previous model. When attached, the value is stored and an embedded player is
            // requested for DataContext, which is passed as null if it is not an
            // IPlayerViewModelOwner.
            set { if (_attached) { _playerViewModel = value; _playerCoordinator.RequestEmbeddedPlayer(_playerHolder, DataContext as IPlayerViewModelOwner); } }
       }

        public BoundPromoCarouselItemViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            _attached = false;
            Id = Guid.NewGuid().ToString();
            _playerCoordinator = MvvmCross.Platform.Mvx.Resolve<IDroidPlayerCoordinator>();
            _playerHolder = itemView.FindViewById<FrameLayout>(Resource.Id.player_holder);

            this.CreateBindingSet<BoundPromoCarouselItemViewHolder, PromoCatalogItemViewModel>().Bind<BoundPromoCarouselItemViewHolder>(this)
                .For(x => x.PlayerViewModel)
                .To (vm => vm.PlayerViewModel).Apply();
        }        
  public override void OnAttachedToWindow()
        {
            // Registers the context captured in BeforeBind rather than DataContext, so the
            // registration follows whatever was bound most recently.
            _playerCoordinator.RegisterHolderForPlayerViewModelOwner(_pendingDataContext as IPlayerViewModelOwner, _playerHolder);
            _attached = true;
            base.OnAttachedToWindow();
            
if (DataContext is PromoCatalogItemViewModel vm)
          {
              // Handles a model that was bound while detached: its player is requested here, but
              // only if it exists and is in the EMBEDDED state.
              if (vm.PlayerViewModel != null && vm.PlayerWindowedState == PlayerWindowedState.EMBEDDED) _playerCoordinator.RequestEmbeddedPlayer(_playerHolder, DataContext as IPlayerViewModelOwner);
          }            
          
        }
  
        public override void OnDetachedFromWindow()
        {
            // The session is released before the registration is cleared, and _attached is then
            // reset so binding updates are ignored until the cell is attached again.
            _playerCoordinator.ReleasePlaybackSessionForHolder(_playerHolder);
            _playerCoordinator.ClearHolderRegistration(DataContext as IPlayerViewModelOwner, _playerHolder);
            _attached = false;
            base.OnDetachedFromWindow();
        }
        
         public override void BeforeBind(object dataContext)
        {
            _pendingDataContext = dataContext;
            base.BeforeBind(dataContext);
        }
    }
}
