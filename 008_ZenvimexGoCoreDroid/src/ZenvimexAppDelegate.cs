/*
 * Sets up the application process: it sets a fixed default thread culture, registers one lifecycle
 * manager for activity and component callbacks, and configures push notifications. Push setup
 * first builds a category-based presenter. The rest runs only when the Azure push plugin's saved
 * preferences record a registration: hub initialization, the notification activity settings, the
 * open and receive event hooks, and the cached categories. Each received payload reaches the
 * presenter at most once, and NativeCoreHandover detaches both events so another handler can take
 * over.
 */
using System;
using Android.Gms.Cast.Framework;
using Android.Support.V7.Media;
using System.Collections.Generic;
using ChromecastLibrary.Droid;
using Zenvimex.Core;
using Android.Support.V7.App;
using Android.Gms.Cast.Framework.Media;
using Android.Gms.Cast.Framework.Media.Widget;
using Android.Content;
using Android.App;
using Phoenix.Core;
using Android.Runtime;
using Plugin.AzurePushNotification;
using Android.Content.PM;
using Plugin.AzurePushNotification.Abstractions;
using Android.OS;
using Phoenix.Platform.Droid;
using System.Linq;
using System.Text;
using Square.Picasso;
using ChromecastLibrary;
using System.Linq.Expressions;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.IoC;

namespace Zenvimex.Go.Core.Droid
{
	public abstract class ZenvimexAppDelegate : global::Android.App.Application, IPhxPushNotificationAppDelegate
    {
        public ZenvimexAppDelegate(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            
        }

        public override void OnCreate()
        {
            base.OnCreate();

            // Fixes an issue with OSBL+ and doing a plain .ToString() on a DateTime instance
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-AU");
            
            // This instance will manage application lifecycle across Xamarin Forms and native code
            var phxApplicationLifecycleManager = new PhxDroidApplicationLifecycleManager();
            // One manager serves both registrations, so activity lifecycle and configuration or
            // memory callbacks all arrive at the same object.
            this.RegisterActivityLifecycleCallbacks(phxApplicationLifecycleManager);
            this.RegisterComponentCallbacks(phxApplicationLifecycleManager);
            
            SetupNativePushNotifications();
        }
        

        /// <summary>
        /// Subclasses can override this to open notifications in their own activity; the default is
        /// ZenvimexPushNotificationView.
        /// </summary>
        virtual protected Type DefaultNotificationActivityType() 
        { 
            return typeof(ZenvimexPushNotificationView); 
        }

		virtual protected ActivityFlags DefaultNotificationActivityFlags()
        {
            // NoHistory keeps the notification activity out of the back stack, and NoUserAction
            // suppresses the user-leave-hint callback when it starts.
            return ActivityFlags.NoHistory | ActivityFlags.NoUserAction;

        }


        /// Zenvimex Native Push Notifications Handler
        IPushNotificationHandler _nativeHandler;

        virtual protected void SetupNativePushNotifications()
        {
            var presenter = new PhxCategorySelectionDroidPushNotificationPresenter();
            // Each of these category strings is shown with an image prompt presenter. How any
            // other category is shown is left to the category selection presenter.
            presenter.AddPresenter("watch-dismiss", new PhxImagePromptDroidPushNotificationPresenter());
            presenter.AddPresenter("watchnow-dismiss", new PhxImagePromptDroidPushNotificationPresenter());
            presenter.AddPresenter("open-dismiss", new PhxImagePromptDroidPushNotificationPresenter());
            presenter.AddPresenter("open-notnow", new PhxImagePromptDroidPushNotificationPresenter());
            presenter.AddPresenter("watch-notnow", new PhxImagePromptDroidPushNotificationPresenter());
            presenter.AddPresenter("join-notnow", new PhxImagePromptDroidPushNotificationPresenter());
            presenter.AddPresenter("info-dismiss", new PhxImagePromptDroidPushNotificationPresenter());

            _nativeHandler = presenter;
            
            // Reads the preferences file the push plugin keeps, under its own key names, to find
            // out whether a registration was saved earlier.
            Android.Content.ISharedPreferences prefs = Application.Context.GetSharedPreferences("Plugin.AzurePushNotification",
	            FileCreationMode.Private);
            var registered = prefs.GetBoolean("RegisteredKey", false);
            // With no saved registration, no push events are hooked, no notification activity is
            // set and no categories are restored.
            if(!registered)
	            return;
            
            try
            {
	            var connectionString = prefs.GetString("HubConnectionStringKey", string.Empty);
	            var hubName = prefs.GetString("HubPathKey", string.Empty);
	            // Both the connection string and the hub name must be non-empty. If either is
	            // empty the manager is not initialized, but the event handlers below are still
	            // attached.
	            if(!string.IsNullOrEmpty(connectionString) && !string.IsNullOrEmpty(hubName))
		            AzurePushNotificationManager.Initialize(this, connectionString, hubName, false,
			            true, true);
            }
            catch(System.Exception ex)
            {
	            //failed to init
            }
            
            AzurePushNotificationManager.NotificationActivityType = DefaultNotificationActivityType();
            AzurePushNotificationManager.NotificationActivityFlags = DefaultNotificationActivityFlags();

            // Removing each handler before adding it keeps it from being attached twice if setup
            // runs again.
            CrossAzurePushNotification.Current.OnNotificationOpened -= OnNotificationOpened;
            CrossAzurePushNotification.Current.OnNotificationOpened += OnNotificationOpened;
            CrossAzurePushNotification.Current.OnNotificationReceived -= OnNotificationReceived;
            CrossAzurePushNotification.Current.OnNotificationReceived += OnNotificationReceived;

            try
            {
	            // Each stored string is a JSON-serialized category. A failure while parsing or
	            // registering is swallowed and leaves the categories unregistered.
	            var catsParsed = prefs.GetStringSet("CacheCategorySetKey", new List<string>());
	            var cats = catsParsed.Select(arg => Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationUserCategory>(arg)).ToArray();

	            global::Plugin.AzurePushNotification.AzurePushNotificationManager.RegisterUserNotificationCategories(cats);
            }
            catch
            {
	            //as above, if this fails it failed and it doesnt matter.
            }
        }

        public void NativeCoreHandover()
        {
            CrossAzurePushNotification.Current.OnNotificationOpened -= OnNotificationOpened;
            CrossAzurePushNotification.Current.OnNotificationReceived -= OnNotificationReceived;
        }
        
        private void OnNotificationOpened(object source, global::Plugin.AzurePushNotification.Abstractions.AzurePushNotificationResponseEventArgs e)
        {
            
        }

        private void OnNotificationReceived(object source, global::Plugin.AzurePushNotification.Abstractions.AzurePushNotificationDataEventArgs e)
        {
            // The marker key is written into the payload before it is handed on, so the same data
            // arriving again is not presented twice.
            if (!e.Data.ContainsKey("BroadcastPresentedKey"))
            {
                e.Data.Add("BroadcastPresentedKey", "1");
                _nativeHandler.OnReceived(e.Data);
            }
        }
    }
}
