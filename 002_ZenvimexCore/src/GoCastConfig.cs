namespace Zenvimex.Core
{
	public static class GoCastConfig
	{
		/// <summary>
		/// Defintion of our custom Chromecast receiver
		/// </summary>
		public static string ReceiverApplicationId()
		{
			// https://developers.google.com/cast/docs/registration

			return "YOUR_CAST_RECEIVER_APP_ID";
		}
	}
}
