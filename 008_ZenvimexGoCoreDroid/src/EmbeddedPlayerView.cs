/*
 * Plays a PlayerViewModel inside a catalog cell and moves itself between that cell and the
 * activity's rootCnt container for fullscreen. Bindings from a PromoCatalogItemViewModel feed
 * PlayerViewModel and PlayerWindowedState: setting the model queues a LOAD or REMOVE operation,
 * while a state change asks the IDroidPlayerCoordinator for a fullscreen or windowed player.
 * Queued operations run on the main thread through a PhxOperationQueue, whose handlers share
 * _playerView, _transitioningDelegate and the window flags. The transition handlers need an
 * earlier LOAD to have created _transitioningDelegate, and they keep the model flagged as
 * ViewTransitioning until a fixed delay has passed. Taps on the embedded view and the back key
 * both toggle fullscreen through the model's command.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Color = Android.Graphics.Color;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Zenvimex.Core;
using Zenvimex.Core.Carousels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Go.Core.Droid
{
    public class EmbeddedPlayerView : PhxInterceptingRelativeLayout, IMvxBindingContextOwner, IPhxResponder
    {
        private object _dataContext;

        private PhxAlphaAnimator _alphaAnimator;
        private const int FADE_DELAY_MS = 500;
        private const int TRANSITION_DELAY_MS = 2000;

        // active player view model
        private PlayerViewModel _playerViewModel;

        private IPhxOperationQueue<PlayerViewOperationType> _operationQueue;
                
        /// <summary>
        /// Starts as EMBEDDED, so a bound EMBEDDED value is ignored by the setter and makes no
        /// coordinator call; only a change away from it does.
        /// </summary>
        private PlayerWindowedState _playerWindowedState = PlayerWindowedState.EMBEDDED;
        
        private readonly IDroidPlayerCoordinator _playerCoordinator;
        // active player view
        private PlayerView<BasePlayerViewModel> _playerView;
        private PhxThrottle _bounceThrottle = new PhxThrottle(1000); // 1 second
       
        private ITransitioningDelegate _transitioningDelegate;
        
        public IMvxBindingContext BindingContext { get; set; }
        
        public object DataContext
        {
            get { return _dataContext;}
            set
            {
                // Without a BindingContext the value is not even stored. Re-assigning the same
                // reference does nothing, so the bindings are not reset.
                if (BindingContext == null || _dataContext == value) return;
                    _dataContext = value;
                   BindingContext.DataContext = value;
            }
        }

         public PlayerViewModel PlayerViewModel
        {
            get { return this._playerViewModel; }
             set
             {
                this._playerViewModel = value;
            // Every assignment queues an operation, even for the same model. Null queues REMOVE;
            // any other value queues LOAD with the model as its parameter.
            if (_playerViewModel != null) QueuePlayerViewOperation(new PhxOperation<PlayerViewOperationType, PlayerViewModel>(PlayerViewOperationType.LOAD, _playerViewModel));
            else QueuePlayerViewOperation(new PhxOperation<PlayerViewOperationType, PlayerViewModel>(PlayerViewOperationType.REMOVE, null));
             }
        }

        public PlayerWindowedState PlayerWindowedState
        {
            get { return _playerWindowedState; }
            set
            {
                // UNDEFINED never changes the state, and repeated values are skipped, so a binding
                // that echoes the current value does not request another transition.
                if (value == _playerWindowedState || value == PlayerWindowedState.UNDEFINED) return;

                // The parent is passed as a ViewGroup, or as null if it is not one. The field
                // below is updated only after the coordinator call returns.
                if (value == PlayerWindowedState.FULLSCREEN) _playerCoordinator.RequestFullscreenPlayer((base.Parent as ViewGroup));
                else if (value == PlayerWindowedState.EMBEDDED) _playerCoordinator.RequestWindowedPlayer(this);

                _playerWindowedState = value;
            }
        }

        public EmbeddedPlayerView(IntPtr ptr, JniHandleOwnership handle) : base(ptr, handle)
        {
        }

        public EmbeddedPlayerView(Context context) : this(context, null)
        {
        }

        public EmbeddedPlayerView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public EmbeddedPlayerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            
            _playerWindowedState = PlayerWindowedState.EMBEDDED;
            _bounceThrottle = new PhxThrottle(1000);
            
            // The activity cast yields null when Context is not an MvxAppCompatActivity. The
            // binding context must exist before the binding sets below are created.
            BindingContext = new MvxAndroidBindingContext(Context, ((IMvxLayoutInflaterHolder) Context as MvxAppCompatActivity));
            
            _playerCoordinator = MvvmCross.Platform.Mvx.Resolve<IDroidPlayerCoordinator>();

            // The remove path waits out the same fade.
            _alphaAnimator = new PhxAlphaAnimator(this, FADE_DELAY_MS);

            _operationQueue = new PhxOperationQueue<PlayerViewOperationType>();
            
            // Each operation type maps to one handler. LOAD reads its parameter as a
            // PlayerViewModel, while FULLSCREEN and EMBED read theirs as a ViewGroup.
            _operationQueue.RegisterOperation(PlayerViewOperationType.LOAD,
                new Func<IPhxOperation<PlayerViewOperationType>, Task<bool>>(LoadPlayerAsync));
            
            _operationQueue.RegisterOperation(PlayerViewOperationType.REMOVE,
                new Func<IPhxOperation<PlayerViewOperationType>, Task<bool>>(RemovePlayerAsync));
            
            _operationQueue.RegisterOperation(PlayerViewOperationType.FULLSCREEN,
                new Func<IPhxOperation<PlayerViewOperationType>, Task<bool>>(RunFullscreenPlayerTransitionAsync));
            
            _operationQueue.RegisterOperation(PlayerViewOperationType.EMBED,
                new Func<IPhxOperation<PlayerViewOperationType>, Task<bool>>(RunWindowedPlayerTransitionAsync));

            // Both binding sets are typed to PromoCatalogItemViewModel, so DataContext must be of
            // that type for the two properties to update.
            this.CreateBindingSet<EmbeddedPlayerView, PromoCatalogItemViewModel>().Bind<EmbeddedPlayerView>(this)
                .For(x => x.PlayerViewModel)
                .To(vm => vm.PlayerViewModel).Apply();

            this.CreateBindingSet<EmbeddedPlayerView, PromoCatalogItemViewModel>().Bind<EmbeddedPlayerView>(this)
                .For(x => x.PlayerWindowedState)
                .To(vm => vm.PlayerWindowedState).Apply();
        }

         public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            
             // not interested in intercepting touch events if in fullscreen
            if (_playerWindowedState == PlayerWindowedState.FULLSCREEN) {
                return false;
            }
             
            // DO NOT INTERRUPT YET
        if (ev.Action == MotionEventActions.Down || ev.Action == MotionEventActions.Move) return false;
            
            

            // INTERRUPT AND SHOW CONTROLS
            if (ev.Action == MotionEventActions.Up && _playerViewModel != null &&
                _playerWindowedState == PlayerWindowedState.EMBEDDED && !_bounceThrottle.Throttled())
            {
                // On a tap release while embedded, with a loaded model and the throttle not
                // active, fullscreen is toggled and user interaction is signalled with false. The
                // method still returns false, so the child player view also receives the event.
                _playerViewModel.OnFullScreenToggleCommand.Execute();
                _playerViewModel.UserScreenInteraction.Execute(false);
                return false;
            }

            // Remaining cases, such as Cancel or an Up that fails the checks above, fall back to
            // the base layout's interception.
            return base.OnInterceptTouchEvent(ev);
        }

        public void QueuePlayerViewOperation(IPhxOperation<PlayerViewOperationType> operation)
        {
            // The operation is handed to the queue on the main thread, and the caller does not
            // wait for it to run.
            PhxTask.RunOnMainThread(async () => { await _operationQueue.QueueOperation(operation); });
        }

        private async Task<bool> LoadPlayerAsync(IPhxOperation<PlayerViewOperationType> operation)
        {
            var tcs    = new TaskCompletionSource<bool>();

            // The parameter is a model only when the operation was built as
            // PhxOperation<PlayerViewOperationType, PlayerViewModel>, as the PlayerViewModel
            // setter builds it.
            var playerViewModel = (operation as PhxOperation<PlayerViewOperationType, PlayerViewModel>).P;

            // A player view still attached from an earlier load is removed, and its playback
            // stopped, before the new one is added; the session stays with the new load.
            if (_playerView != null)
            {
                _playerView.Cleanup();
                this.RemoveView(_playerView);
                // Reloading the same model leaves its playback running; only a model that is being
                // replaced is stopped.
                if (_playerView.ViewModel != playerViewModel)
                    _playerView.ViewModel?.StopPlayback(OBSAFEN.Core.MELVOTRAPlayerStopReason.Canceled);
                _playerView = null;
            }

            ToggleNavigation(false);
            
            Visibility = ViewStates.Visible;
            // Alpha starts at zero so that the new player fades in over FADE_DELAY_MS through the
            // animator call below.
            Alpha = 0;
            playerViewModel.ViewAppeared();
            
             var phxActivity = Context as IPhxActivity;
            _playerView = new PlayerView<BasePlayerViewModel>(Context, playerViewModel, phxActivity.CurrentFragment.ChildFragmentManager);
            FrameLayout.LayoutParams flp = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            this.AddView(_playerView, flp);
            
            _alphaAnimator.AnimateAlpha(true, false, 1.0f);
            
            var windowedOrientation = Android.Content.PM.ScreenOrientation.SensorLandscape;
            Drawable abDrawable;

            // Handsets get a portrait windowed orientation with a charcoal action-bar colour;
            // other form factors keep SensorLandscape with black.
            if (MvvmCross.Platform.Mvx.Resolve<Phoenix.Core.IPlatformProperties>().DeviceFormFactor == FormFactor.Handset)
            {
                windowedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
                abDrawable = new ColorDrawable(new Color(ContextCompat.GetColor(this.Context, Resource.Color.fgo_charcoal)));
            }
            else
            {
                 abDrawable = new ColorDrawable(new Color(ContextCompat.GetColor(this.Context, Resource.Color.fgo_black)));
            }

                // The delegate is built once, on the first load, and is only retargeted to each
                // later player view. Its orientation and drawable therefore stay as they were
                // chosen on that first load.
                if (_transitioningDelegate == null)
                {
                    _transitioningDelegate = TransitioningDelegateFactory.TransitioningDelegateForAPIVersion(
                   (this.Context as AppCompatActivity),
                    this._playerView, windowedOrientation, abDrawable);
                }
                else
                {
                    _transitioningDelegate.UpdateTarget(this._playerView);
                }

            // PREVENT FROM GOING INTO SCREENSAVER MODE
            var w = (this.Context as AppCompatActivity)?.Window;
            w?.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);
            
            // The result is set synchronously, so LOAD reports true as soon as the view has been
            // added.
            tcs   .TrySetResult(true);  
            return await tcs.Task;
           
        }

        private async Task<bool> RemovePlayerAsync(IPhxOperation<PlayerViewOperationType> operation) 
        {
            var tcs    = new TaskCompletionSource<bool>(); 
            
// ALLOW SCREENSAVER MODE AGAIN
           var w = (this.Context as AppCompatActivity)?.Window;
            // The keep-screen-on flag is cleared immediately, before the queued main-thread work
            // runs.
            w?.ClearFlags(WindowManagerFlags.KeepScreenOn);
            
            // The handler's task completes only when this lambda sets the result, so the queue
            // waits for the windowed transition and the fade.
            PhxTask.RunOnMainThread(async () =>
            {
                ToggleNavigation(false);

                if (_transitioningDelegate != null) await _transitioningDelegate.RunWindowedTransitionAsync();
                
                // resign first responder
                (this.Context as IPhxActivity)?.ResignFirstResponder(this);
                
                // Fade, cleanup and session release happen only while a player view is still
                // attached to a parent; otherwise the result is set straight away.
                if (_playerView != null && _playerView.Parent != null)
                {
                    _alphaAnimator.AnimateAlpha(true, false, 0);
                    
                    await Task.Delay(FADE_DELAY_MS); // SMALL DELAY TO ALLOW THE FADE TO COMPLETE
                    
                    _playerView.Cleanup();
                    this.RemoveView(_playerView);
                    _playerView.ViewModel?.StopPlayback(OBSAFEN.Core.MELVOTRAPlayerStopReason.Canceled);
                    _playerView = null;
                    // The coordinator is told last, after the view has been removed and its
                    // playback stopped.
                    _playerCoordinator.ReleasePlaybackSessionForPlayer(this);
                }

                tcs   .TrySetResult(true);
            });
            
            return await tcs.Task;
        }

        private async Task<bool> RunFullscreenPlayerTransitionAsync(IPhxOperation<PlayerViewOperationType> operation)
        {
 
            var tcs    = new TaskCompletionSource<bool>();
            var pvm = _playerViewModel;
            
            // Without a model, no work is done and the operation reports false.
            if (pvm == null)
                return await Task.FromResult(false);

            // The parameter must be this view's current parent container, because the view is
            // removed from it and added to rootCnt.
            var embeddedParentView = (operation as PhxOperation<PlayerViewOperationType, ViewGroup>).P;
              
            ToggleNavigation(true);
            
            // set first responder
            (this.Context as IPhxActivity)?.SetFirstResponder(this);
            
             pvm.ViewTransitioning = true;

            var root =  (this.Context as AppCompatActivity).FindViewById<RelativeLayout>(Resource.Id.rootCnt);

            embeddedParentView.RemoveView(this);

            var rlp = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            root.AddView(this, rlp);
            
           // Requires _transitioningDelegate from an earlier LOAD. It is awaited before the
           // playhead refresh below runs.
           await _transitioningDelegate.RunFullScreenTransitionAsync(360);
            
            // Force playhead refresh
            pvm.SeekStartCommand.Execute(pvm.ScrubPosition.Add(TimeSpan.FromMilliseconds(1)));
            
            // ViewTransitioning stays true for TRANSITION_DELAY_MS, 2000 ms, after the transition
            // finishes.
            await Task.Delay(TRANSITION_DELAY_MS);
           
            pvm.ViewTransitioning = false;
            tcs.TrySetResult(true);
            return await tcs.Task;
        }

        private async Task<bool> RunWindowedPlayerTransitionAsync(IPhxOperation<PlayerViewOperationType> operation)
        {
            var embeddedParentView = (operation as PhxOperation<PlayerViewOperationType, ViewGroup>).P;
            // Navigation is unblocked and responder status is given up before the model check, so
            // both happen even when the operation returns false.
            ToggleNavigation(false);
            
            // resign first responder
            (this.Context as IPhxActivity)?.ResignFirstResponder(this);
            
            var tcs    = new TaskCompletionSource<bool>();
            var pvm = _playerViewModel;
            
            if (pvm == null)
                return await Task.FromResult(false);

            pvm.ViewTransitioning = true;

            var root =  (this.Context as AppCompatActivity).FindViewById<RelativeLayout>(Resource.Id.rootCnt);

            // remove from root view
            root.RemoveView(this);

            // insert into player box
            FrameLayout.LayoutParams flp = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            // A null parent leaves this view outside both containers, yet the windowed transition
            // still runs.
            embeddedParentView?.AddView(this, flp);
            
            await _transitioningDelegate.RunWindowedTransitionAsync();

                        // Unlike the fullscreen path, the playhead refresh happens only when a
                        // parent was supplied and the player currently reports the playing status.
                        if(embeddedParentView != null && pvm != null && (pvm.Player != null && pvm.Player.Status == OBSAFEN.Core.MELVOTRAPlayerStatus.MELVOTRAPlayerStatusPlaying))
            pvm.SeekStartCommand.Execute(pvm.ScrubPosition.Add(TimeSpan.FromMilliseconds(1)));

            await Task.Delay(TRANSITION_DELAY_MS);
            
            pvm.ViewTransitioning = false;
            tcs.TrySetResult(true);
            return await tcs.Task;
        }

        private void ToggleNavigation(bool block)
        {
            // Only a MainView context has navigation to block; any other context makes this call
            // do nothing.
            if (Context is MainView) ((MainView) Context).BlockNavigation(block);
        }

        public bool HandleBack()
        {
           // Marks the back press as consumed only in fullscreen with a model, leaving fullscreen
           // through the model's toggle command.
           if (PlayerViewModel != null && this.PlayerWindowedState == PlayerWindowedState.FULLSCREEN)
           {                
               PlayerViewModel.OnFullScreenToggleCommand.Execute();
               return true;
           }
            
          // unhandled
            return false;
        }
      }
}
