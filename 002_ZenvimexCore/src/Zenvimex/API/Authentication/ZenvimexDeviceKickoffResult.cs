/*
 * Turns an XML kickoff response into a result holding the current devices, whether deregistration
 * succeeded, the number of registrations left, and the operation type and message. The
 * object-typed Convert casts its input to XElement and passes it to the typed overload. That
 * overload fills a new instance rather than this one. Any exception during parsing is caught, so
 * callers get whatever fields were set before the failure plus the constructor defaults.
 * Converting back to XML is not supported and throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zenvimex.Core;
using Phoenix.Core;
using Phoenix.Core.Authentication;


namespace Zenvimex.API.Authentication
{
    public class ZenvimexDeviceKickoffResult : IZenvimexDeviceKickoffResult
    {
        /// <summary>
        /// These defaults are what callers see when the XML lacks the elements or parsing fails
        /// early: an empty device list, Success false and zero registrations remaining.
        /// </summary>
        public ZenvimexDeviceKickoffResult()
        {
            Devices = new List<IDeviceInfo>();
            Success = false;
            RemainingRegistrations = 0;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
			return (IZenvimexAuthenticationResult)Convert((XElement)value,  typeof(IZenvimexAuthenticationResult), (object) null, System.Globalization.CultureInfo.CurrentUICulture);
        }

        public IZenvimexDeviceKickoffResult Convert(XElement value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var result = new ZenvimexDeviceKickoffResult();
            try
            {
                // Each "array" element beneath any CurrentDevices element becomes one device,
                // added in document order.
                foreach (var deviceXml in value.Descendants("CurrentDevices").Descendants("array"))
                {
                    var device = new DeviceInfo().Convert(deviceXml, typeof(DeviceInfo), (object)null, System.Globalization.CultureInfo.CurrentUICulture);
                    result.Devices.Add(device);
                }

	            var registrationStatus = value.Descendants("DeregistrationStatus").FirstOrDefault();
				if(registrationStatus != null)
				{
					// Only the exact, case-sensitive text "Success" sets the flag, so any other
					// status leaves it false.
					if (registrationStatus.Value == "Success")
					{
						result.Success = true;
					}
				}

                // For example, a RegistrationsRemain of 3 gives 3. Non-numeric text makes
                // int.Parse throw into the catch, leaving devices and Success set but
                // OperationType and OperationMessage null.
                result.RemainingRegistrations = int.Parse(value.Descendants("RegistrationsRemain").FirstOrDefault().ValueOrDefault("0"));

                result.OperationType = value.Descendants("Operation").ValueOrDefault("UnknownOperation");
                result.OperationMessage = value.Descendants("OperationMessage").ValueOrDefault("");
            }
            catch (Exception)
            {
                //opps, let's keep the defaults, as the kickoff service is just as prone to craziness as the authentication service :)
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Always ends in the NotImplementedException thrown by the XElement-returning
            // overload.
            return Convert((IZenvimexDeviceKickoffResult)value, typeof(XElement), null, System.Globalization.CultureInfo.CurrentUICulture);
        }

        public XElement Convert(IZenvimexDeviceKickoffResult value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("Not Required, Not Implemented");
        }
        /// <summary>
        /// Private setters mean only this class's Convert fills these values.
        /// </summary>
        public bool Success { get; private set; }
        public List<IDeviceInfo> Devices { get; private set; }
        public int RemainingRegistrations { get; private set; }
        public string OperationType { get; private set; }
        public string OperationMessage { get; private set; }
    }
}
