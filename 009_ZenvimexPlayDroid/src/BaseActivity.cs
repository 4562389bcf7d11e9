/*
 * Gives the app's activities a shared way to close: each instance listens on the local broadcast
 * manager for the "MainView.ACTIVITY_STACK_RESET" action and finishes when it arrives. The
 * receiver is created and registered in OnCreate and unregistered in OnDestroy, so those two
 * overrides must stay paired. Key dispatch also swallows the Search key.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Zenvimex.Core;
using Zenvimex.Play.Core;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using MvvmCross.Platform.Core;
using MvvmCross.Core.ViewModels;

namespace Zenvimex.Play.Droid
{
    public abstract class BaseActivity<T> : PhxActivity<T> where T : class, IPhxViewModel, IMvxViewModel
    {
        private EventSourceBroadcastReceiver _finishReceiver;

        public override bool DispatchKeyEvent (KeyEvent e)
        {
            // Returning true consumes the Search key, so the base dispatch never sees it.
            if (e.KeyCode == Keycode.Search)
            {
                return true;
            }

            return base.DispatchKeyEvent (e);
        }

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate (bundle);
            
            _finishReceiver = new EventSourceBroadcastReceiver();
            _finishReceiver.Receive += Broadcast_Receive;

            LocalBroadcastManager.GetInstance(this).RegisterReceiver(_finishReceiver, new IntentFilter("MainView.ACTIVITY_STACK_RESET"));
        }

        protected override void OnDestroy ()
        {
            _finishReceiver.Receive -= Broadcast_Receive;
            
            LocalBroadcastManager.GetInstance(this).UnregisterReceiver(_finishReceiver);
            
            base.OnDestroy ();
        }

        /// <summary>
        /// Virtual so a subclass can replace the default reaction, finishing the activity, to a
        /// stack reset broadcast.
        /// </summary>
        protected virtual void Broadcast_Receive(object sender, MvxValueEventArgs<Intent> e)
        {
            Finish();
        }

    }
}
