using System.Collections.Generic;

namespace Phoenix.Core
{
    /// <summary>
    /// Builds the categories (tags) this device registers for push notifications with, such as
    /// "deviceType:PHONE" or "accountId:1234".
    /// </summary>
    public partial interface IPhxPushNotificationCategoryBuilder
    {
        IEnumerable<string> BuildCategories();
    }
}
