/*
 * Hosts a swappable media player fragment inside a black, full-size container and keeps that
 * player matched to the view model's current item. CommonInit builds the container and binds Item
 * one way from CurrentItem, and Player one way back to the view model's Player. Each new Item goes
 * through OnItemChanged. It keeps the current player when the stream type is unchanged or still
 * supported. Otherwise it tears the player down, resolves a new one from IXSUPlayerFactory and
 * places it in the container by fragment transaction. The Player setter runs DetachPlayer,
 * PlayerChanged and AttachPlayer in that order, and subclasses hook into these.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Widget;
using Zenvimex.Core;
using Zenvimex.Core.Services;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using Phoenix.Platform.Shared;
using System;
using Android.Views;
using Android.Media;
using MvvmCross.Binding.Droid.Views;
using OBSAFEN.Core;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// Generic callback that takes two typed arguments and returns nothing.
    /// </summary>
    public delegate void TwoParamEvent<T, E>(T param1, E param2);


    /// <summary>
    /// TPlayerViewModel must derive from BasePlayerViewModel so the code can reach Player,
    /// CurrentItem, Cancelled and PlayerBundle.
    /// </summary>
    public class BasePlayerView<TPlayerViewModel> : PhxDroidView<TPlayerViewModel> where TPlayerViewModel : BasePlayerViewModel
    {
        protected RelativeLayout playerContainer;

        private IXSUPlayer _player;
        protected MELVOTRAVideoItem _item;
        /// <summary>
        /// Every constructor sets this before CommonInit runs, and all fragment transactions for
        /// the player go through it.
        /// </summary>
        FragmentManager _fragmentManager;

        public event EventHandler PlayerChanged;
        protected void OnPlayerChanged()
        {
            if (PlayerChanged != null)
            {
                PlayerChanged(this, EventArgs.Empty);
            }
        }

        public IXSUPlayer Player
        {
            get { return _player; }
            set
            {
                var old = _player;
                // The new value is stored before DetachPlayer and PlayerChanged run, so handlers
                // already see it; swapping A for B calls DetachPlayer(A), raises PlayerChanged,
                // then calls AttachPlayer(B), while assigning the same instance again does
                // nothing.
                var hasChanged = _player != value;
                _player = value;
                if (hasChanged)
                {
                    if (old != null)
                    {
                        DetachPlayer(old);
                    }

                    OnPlayerChanged();

                    if (_player != null)
                    {
                        AttachPlayer(_player);

                    }
                }
            }
        }
        /// <summary>
        /// Empty hook for subclasses, called with the outgoing player after the field has already
        /// been replaced.
        /// </summary>
        protected virtual void DetachPlayer(IXSUPlayer player)
        {
        }
        protected virtual void AttachPlayer(IXSUPlayer player)
        {
        }

        public MELVOTRAVideoItem Item
        {
            get { return _item; }
            set
            {
                // OnItemChanged is skipped for an equal item, and also when the view model is
                // cancelled and no item is held yet, so a cancelled model that receives its first
                // item stores it without building a player.
                if (_item != value && (!ViewModel.Cancelled || _item != null))
                {
                    // An exception thrown by OnItemChanged is swallowed, so _item is still updated
                    // below.
                    try
                    {
                        OnItemChanged(_item, value);
                    }
                    catch (Exception)
                    {
                    }
                }
                _item = value;
            }
        }

        public event EventHandler PlayerInitialised;
        /// <summary>
        /// PlayerInitialised is raised at the end of every call, including calls where the existing
        /// player is kept.
        /// </summary>
        protected virtual void OnItemChanged(MELVOTRAVideoItem oldItem, MELVOTRAVideoItem newItem)
        {
            bool didSomething = false;

            if (newItem == null)
            {
                CleanupPlayer();
            }
            else if ((Player == null || (oldItem == null || oldItem.StreamType != newItem.StreamType)) || didSomething)
            {
                // Reached when there is no player, the previous item was null, or the stream type
                // changed; an existing player that Supports the new type survives, so a change
                // from type X to type Y keeps it when Supports(Y) is true.
                if (Player == null || (Player != null && newItem != null && !Player.Supports(newItem.StreamType)) || didSomething)
                {
                    CleanupPlayer();

                    if (newItem != null && !ViewModel.Cancelled)
                    {
                        // A new player is built only when the model is not cancelled, and the
                        // factory picks the implementation from the stream type and the model's
                        // PlayerBundle.
                        IXSUPlayerFactory f = Mvx.Resolve<IXSUPlayerFactory>();

                        IXSUPlayer p = f.ResolvePlayer<IXSUPlayer>(newItem.StreamType, ViewModel.PlayerBundle);

                        Fragment fragment = p as Fragment;
                        if (!ViewModel.Cancelled)
                        {
                            // Replace puts the player fragment into playerContainer, addressed by
                            // the container's generated id.
                            _fragmentManager.BeginTransaction().Replace(playerContainer.Id, fragment).Commit();
                        }
                        
                        // Assigning through the property runs the attach hook and pushes the
                        // player to the view model through the one-way-to-source binding.
                        Player = p;
                    }
                }
            }

            if (PlayerInitialised != null) PlayerInitialised(this, EventArgs.Empty);
        }

        /// <summary>
        /// Removes the player fragment and disposes the player, then clears Player so that
        /// DetachPlayer and PlayerChanged run with the disposed instance as the old value.
        /// </summary>
        private void CleanupPlayer()
        {
            if (Player != null)
            {
                Fragment f = Player as Fragment;
                _fragmentManager.BeginTransaction().Remove(f).CommitAllowingStateLoss();

                Player.Dispose();
                Player = null;
            }
        }

        /// <summary>
        /// Each constructor stores the fragment manager before CommonInit, because applying the
        /// bindings there may set Item at once, and that path reaches fragment transactions.
        /// </summary>
        public BasePlayerView(Context context, IMvxViewModel viewModel, FragmentManager fragmentManager) : base(context, viewModel)
        {
            _fragmentManager = fragmentManager;
            CommonInit();
        }

        public BasePlayerView(Context context, MvxViewModelInstanceRequest request, FragmentManager fragmentManager) : base(context, request)
        {
            _fragmentManager = fragmentManager;
            CommonInit();
        }

        public BasePlayerView(Context ctx, IMvxViewModel viewModel, IMvxBindingContext bindingContext, FragmentManager fragmentManager) : base(ctx, viewModel, bindingContext)
        {
            _fragmentManager = fragmentManager;
            CommonInit();
        }



        protected virtual void CommonInit()
        {
            PhxLog.Message(HResult.OK, PhxLogLevel.Normal, "", this, "Initializing BasePlayerus!!!");

            playerContainer = new RelativeLayout(Context);
            // The container needs a generated id because fragment transactions address it by id.
            playerContainer.Id = Android.Views.View.GenerateViewId();
            playerContainer.SetBackgroundColor(Android.Graphics.Color.Black);

            var playerContainerLp = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
            AddView(playerContainer, playerContainerLp);

            var bindings = this.CreateBindingSet<BasePlayerView<TPlayerViewModel>, TPlayerViewModel>();
            // With OneWayToSource the view model reads Player from this view and never sets it.
            bindings.Bind(this).For(x => x.Player).To(vm => vm.Player).OneWayToSource();
            bindings.Bind(this).For(x => x.Item).To(vm => vm.CurrentItem).OneWay();
            bindings.Apply();
        }


        /// <summary>
        /// Stops the player with the given reason and disposes it, but assigns the field directly,
        /// so the fragment is not removed and neither DetachPlayer nor PlayerChanged runs.
        /// </summary>
        public void Cleanup(MELVOTRAPlayerStopReason reason)
        {
            if (_player != null)
            {
                _player.Cleanup(reason);
                _player.Dispose();
                _player = null;
            }
        }


        /// <summary>
        /// Releases player view states.  Make sure to make use of this to avoid memory leaks.
        /// </summary>
        public void Destroy()
        {
            // Runs the same steps as CleanupPlayer: remove the fragment, dispose the player, then
            // clear it through the setter.
            if (Player != null)
            {
                Fragment f = Player as Fragment;
                // Allows state loss because destroy can run after the activity has saved its
                // state.
                _fragmentManager.BeginTransaction().Remove(f).CommitAllowingStateLoss();

                Player.Dispose();
                Player = null;
            }
        }
    }
}
