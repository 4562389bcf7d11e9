/*
 * Exposes an application properties object's Version under the key "versionNumber" by registering
 * one property with the inherited converter.
 */
using System;
using Phoenix.Core;

namespace Zenvimex.Core
{
	public class ApplicationPropertiesCategoryConverter : PhxPushPropertyConverterBase<IApplicationProperties>
	{
		public const string TAG = "apppropcc";

		public ApplicationPropertiesCategoryConverter ()
		{
			_propertyConverter.RegisterProperty ("versionNumber", (ap) => ap.Version);
		}
	}
}
