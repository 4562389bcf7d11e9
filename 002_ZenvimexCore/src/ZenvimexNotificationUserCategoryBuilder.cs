/*
 * Builds seven notification action categories, each pairing a foreground action with a destructive
 * "dismiss" or "notnow" action, all of the default category type. Every call awaits the setup
 * bundle fetch first and then returns newly created categories with the same fixed ids, labels and
 * action types.
 */
using System;
using System.Collections.Generic;
using Phoenix.Core;
using Plugin.AzurePushNotification.Abstractions;
using System.Threading.Tasks;
using Zenvimex.API;

namespace Zenvimex.Core
{
	public class ZenvimexNotificationUserCategoryBuilder : IPhxNotificationUserCategoryBuilder
	{
		readonly IZenvimexAPIService _apiService;

		public ZenvimexNotificationUserCategoryBuilder(IZenvimexAPIService apiService)
		{
			_apiService = apiService;
		}

		public async Task<NotificationUserCategory[]> BuildAsync()
		{
			var bundle = (IZenvimexSetupBundle) await _apiService.FetchSetupBundleAsync();

			// These category strings need to match what is listed on Zenvimex server config. 
			//Do not alter category names unless a new version of the app will be released to all users

			var watchNowNotificationCategory = new NotificationUserCategory("watch-dismiss", new List<NotificationUserAction>
				{
					new NotificationUserAction("watch","Watch",NotificationActionType.Foreground),
					new NotificationUserAction("dismiss","Dismiss",NotificationActionType.Destructive),
				},
				NotificationCategoryType.Default);

			// Category "watchnow-dismiss" uses the action id "watchnow", which is distinct from
			// the "watch" id in "watch-dismiss" and "watch-notnow".
			var playNowNotificationCategory = new NotificationUserCategory("watchnow-dismiss", new List<NotificationUserAction>
				{
					new NotificationUserAction("watchnow","Watch Now",NotificationActionType.Foreground),
					new NotificationUserAction("dismiss","Dismiss",NotificationActionType.Destructive),
				},
				NotificationCategoryType.Default);

			// Shares the "open" action id with "open-notnow"; the two categories differ only in
			// the destructive action.
			var openDismissNotificationCategory = new NotificationUserCategory("open-dismiss", new List<NotificationUserAction>
				{
					new NotificationUserAction("open","Open",NotificationActionType.Foreground),
					new NotificationUserAction("dismiss","Dismiss",NotificationActionType.Destructive),
				},
				NotificationCategoryType.Default);

			var openNotNowNotificationCategory = new NotificationUserCategory("open-notnow", new List<NotificationUserAction>
				{
					new NotificationUserAction("open","Open",NotificationActionType.Foreground),
					new NotificationUserAction("notnow","Not now",NotificationActionType.Destructive),
				},
				NotificationCategoryType.Default);

			// Pairs "watch" with "notnow", whereas "watch-dismiss" pairs the same foreground
			// action with "dismiss".
			var watchNowNotNowNotificationCategory = new NotificationUserCategory("watch-notnow", new List<NotificationUserAction>
				{
					new NotificationUserAction("watch","Watch",NotificationActionType.Foreground),
					new NotificationUserAction("notnow","Not now",NotificationActionType.Destructive),
				},
				NotificationCategoryType.Default);

			// The visible label "Join the action" differs from the action id "join", so handlers
			// should match on the id, not the label.
			var joinActionNowNotNowNotificationCategory = new NotificationUserCategory("join-notnow", new List<NotificationUserAction>
				{
					new NotificationUserAction("join","Join the action",NotificationActionType.Foreground),
					new NotificationUserAction("notnow","Not now",NotificationActionType.Destructive),
				},
				NotificationCategoryType.Default);

			// The label "More info" is shown for the action id "info".
			var infoAndDismissNotificationCategory = new NotificationUserCategory("info-dismiss", new List<NotificationUserAction>
				{
					new NotificationUserAction("info","More info",NotificationActionType.Foreground),
					new NotificationUserAction("dismiss","Dismiss",NotificationActionType.Destructive),
				},
				NotificationCategoryType.Default);


			// The array keeps declaration order, with "watch-dismiss" first and "info-dismiss"
			// last.
			return new NotificationUserCategory[] {
			 watchNowNotificationCategory,
			 playNowNotificationCategory,
			 openDismissNotificationCategory,
			 openNotNowNotificationCategory,
			 watchNowNotNowNotificationCategory,
			 joinActionNowNotNowNotificationCategory,
			 infoAndDismissNotificationCategory
			};
		}
	}
}
