/*
 * Registers seven device properties with the inherited converter. The device id and OS version are
 * read directly, while form factor, platform, model number and two OS strings come from conversion
 * methods on the platform properties.
 */
using Zenvimex.API;
using Phoenix.Core;

namespace Zenvimex.Core
{
	public class PlatformPropertiesCategoryConverter : PhxPushPropertyConverterBase<IPlatformProperties>
	{
		public const string TAG = "ppcc";

		public PlatformPropertiesCategoryConverter ()
		{
			_propertyConverter.RegisterProperty ("deviceId", (pp) => pp.DeviceID);
			_propertyConverter.RegisterProperty ("deviceType", (pp) => pp.ToZenvimexAPIFormFactor ());
			_propertyConverter.RegisterProperty ("plt", (pp) => pp.ToZenvimexAPIPlatform ());
			_propertyConverter.RegisterProperty ("modelNumber", (pp) => pp.ToZenvimexAPIModelNumber ());
			_propertyConverter.RegisterProperty ("deviceOS", (pp) => pp.ToZenvimexAPIDeviceOS ());
			_propertyConverter.RegisterProperty ("deviceOSVersion", (pp) => pp.OSVersion);
			_propertyConverter.RegisterProperty ("deviceOSNoVersion", (pp) => pp.ToZenvimexAPIDeviceOSNoVersion ());
		}
	}
}
