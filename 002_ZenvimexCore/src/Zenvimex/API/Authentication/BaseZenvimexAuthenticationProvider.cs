/*
 * Wraps the authentication and parental-control server calls behind one provider. Each public
 * method gets a request from one of two request factories, sends it with GetAsync at a chosen log
 * level, and converts the response into a result object through an extension method. Login takes
 * two steps: a pre-login request fetches a secret key, and that key, together with the fixed IV,
 * encrypts the password before the login request is sent. Login and RenewLogin turn their failures
 * into unsuccessful results that share one error code. Logout, DeviceKickoff and the parental
 * methods let exceptions reach the caller.
 */
using Zenvimex.Core;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Authentication;
using Phoenix.Core.Security;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net;

namespace Zenvimex.API.Authentication
{
	public class BaseZenvimexAuthenticationProvider : IParental
	{
		protected ZenvimexAuthRequestFactory AuthRequestFactory;

		protected ZenvimexParentalRequestFactory ParentalRequestFactory;

        private IApplicationProperties _applicationProperties;

        /// <summary>
        /// Fixed 16-byte initialisation vector, filled in the constructor and passed with the
        /// server-supplied secret key to ToZenvimexAPIEncryptedPassword, so every login attempt
        /// uses the same bytes.
        /// </summary>
        protected byte[] IV;

        public BaseZenvimexAuthenticationProvider (IPlatformProperties platProps, IApplicationProperties appProps, IEndPoint endpoint, IHttpClientFactory clientFactory)
		{
			AuthRequestFactory = new ZenvimexAuthRequestFactory (platProps, appProps, endpoint, clientFactory);
            // Only the parental factory takes a hasher, and it is resolved from the MvvmCross
            // container, so ISHA1Hasher must be registered there before this provider is
            // constructed.
            ParentalRequestFactory = new ZenvimexParentalRequestFactory (platProps, appProps, endpoint, clientFactory, Mvx.Resolve<ISHA1Hasher>());
            _applicationProperties = appProps;

            // Filled in the constructor so that subclasses see a complete IV as soon as the base
            // constructor returns.
            IV = new byte[16];
            IV[0] = 178;
            IV[1] = 212;
            IV[2] = 4;
            IV[3] = 97;
            IV[4] = 181;
            IV [5] = 77;
            IV [6] = 129;
            IV [7] = 200;
            IV [8] = 198;
            IV [9] = 223;
            IV [10] = 84;
            IV [11] = 96;
            IV [12] = 81;
            IV [13] = 55;
            IV [14] = 3;
            IV [15] = 40;
        }

        #region IAuthenticationProvider

        /// <summary>
        /// Returns a failed, non-renewal result with code AF4013 in three cases: the pre-login
        /// response is null, the secret key is empty, or the linked-app lookup, encryption, login
        /// request or response conversion throws. Otherwise the converted login response decides
        /// the result, and provider is passed to the login request unchanged.
        /// </summary>
        public virtual async Task<IAuthenticationResult> Login(IAuthenticationCredentials credentials, IZenvimexAuthenticationProvider provider)
        {
            // A new secret is fetched on every call, and a null response means the login request
            // is never sent.
            var secretResponse = await AuthRequestFactory.preLoginRequest().GetAsync(LogLevel.Headers);

            IAuthenticationResult authenticationResult = null;

            if (secretResponse == null)
            {
                authenticationResult = new ZenvimexAuthenticationResult
                {
                    Success = false,
                    IsRenewal = false,
                    ErrorCode = "AF4013"
                };
            }
            else
            {
                var secretByteKey = await secretResponse.ToZenvimexAuthResponseSecretByteKeyAsync();

                // An empty key gives nothing to encrypt with, so the call fails without contacting
                // the login endpoint.
                if (secretByteKey.Length != 0)
                {
                    try
                    {
                        List<string> installedLinkedAppIds = await _applicationProperties.InstalledLinkedAppIds ();
                        string encyptedPassword = credentials.ToZenvimexAPIEncryptedPassword(secretByteKey, IV);
                        // Only IZenvimexAuthenticationCredentials carry a device to kick off; any
                        // other credentials send null.
                        IDeviceInfo deviceInfoForKickoff = credentials is IZenvimexAuthenticationCredentials ? (credentials as IZenvimexAuthenticationCredentials).DeviceToKickOff : null;

                        var loginResponse = await AuthRequestFactory.loginRequest(provider, credentials.Username, encyptedPassword, deviceInfoForKickoff, installedLinkedAppIds).GetAsync(LogLevel.Full);

                        authenticationResult = await loginResponse.ToZenvimexAuthenticationResult();
                    }
                    catch (Exception)
                    {
                        authenticationResult = new ZenvimexAuthenticationResult
                        {
                            Success = false,
                            IsRenewal = false,
                            ErrorCode = "AF4013"
                        };
                    }
                }
                else
                {
                    authenticationResult = new ZenvimexAuthenticationResult
                              {
                                  Success = false,
                                  IsRenewal = false,
                                  ErrorCode = "AF4013"
                              };
                }

            }

            return authenticationResult;
        }

        /// <summary>
        /// Reaches the server only when the concrete instance also implements
        /// IZenvimexAuthenticationProvider; otherwise it returns a failed renewal result.
        /// forceMessages is sent as the query value "1" for true or "0" for false.
        /// </summary>
        public virtual async Task<IAuthenticationResult> RenewLogin(IAuthenticationCredentials credentials, bool forceMessages = false)
        {
            var provider = this as IZenvimexAuthenticationProvider;

            IAuthenticationResult result = null;
            // Awaited before the provider check and outside the try, so an exception here reaches
            // the caller rather than becoming a failed result.
            List<string> installedLinkedAppIds = await _applicationProperties.InstalledLinkedAppIds ();

            if (provider != null)
            {
                try
                {
                    var temp = AuthRequestFactory.loginRenewalRequest(provider, credentials.Username
                        , WebUtility.UrlEncode(credentials.LoginToken), installedLinkedAppIds);
                    temp.WithQueryParameter("forceMessages", forceMessages ? "1" : "0");

                    // The task from GetAsync is passed straight to the conversion extension. A
                    // throw in either is caught below and reported with IsRenewal true.
                    result = await temp.GetAsync(LogLevel.Full).ToZenvimexAuthenticationResult();
                }
                catch(Exception)
                {
                    result = new ZenvimexAuthenticationResult
                        {
                            Success = false,
                            IsRenewal = true,
                            ErrorCode = "AF4013"
                        };
                }
            }
            else
            {
                result = new ZenvimexAuthenticationResult
                        {
                            Success = false,
                            IsRenewal = true,
                            ErrorCode = "AF4013"
                        };
            }

            // result is already set, so awaiting Task.FromResult just returns it.
            return await Task.FromResult(result);
        }

		/// <summary>
		/// Has no try/catch, so a failed request or conversion surfaces as an exception instead of
		/// a failed result.
		/// </summary>
		public virtual async Task<IAuthenticationResult> Logout (string loginToken)
		{
			var logoutResponse = await AuthRequestFactory.logoutRequest (loginToken).GetAsync (LogLevel.Full);

            IAuthenticationResult result = await logoutResponse.ToZenvimexAuthenticationResult();

            return result;
		}

        /// <summary>
        /// Produces a plain IResult through ToZenvimexDeviceKickoffResult rather than an
        /// authentication result.
        /// </summary>
        public virtual async Task<IResult> DeviceKickoff(string loginToken, string deviceId)
        {
            var kickoffResponse = await AuthRequestFactory.deviceKickoffRequest(loginToken, deviceId).GetAsync(LogLevel.Full);

            IResult result = await kickoffResponse.ToZenvimexDeviceKickoffResult ();

            return result;
        }

        #endregion


        #region IParental

        /// <summary>
        /// The PIN is passed on as given; pinSetRequest in the parental factory hashes it before
        /// sending.
        /// </summary>
        public virtual async Task<IParentalResult> SetParentalPin (string pin, string loginToken, ClassificationCategory parentalLevel)
		{
			var pinSetResponse = await ParentalRequestFactory.pinSetRequest (pin, loginToken, parentalLevel).GetAsync (LogLevel.Full);

            return await pinSetResponse.ToParentalResult();
		}

        /// <summary>
        /// Reuses the PIN-set request with a null PIN, so the posted body carries the rating but no
        /// pin field.
        /// </summary>
        public virtual async Task<IParentalResult> SetParentalLevel(string loginToken, ClassificationCategory parentalLevel)
        {
            var parentalLevelSetResponse = await ParentalRequestFactory.parentalLevelSetRequest (loginToken, parentalLevel).GetAsync (LogLevel.Full);

            return await parentalLevelSetResponse.ToParentalResult ();
        }

        /// <summary>
        /// The check is decided by the server response, and the factory hashes the PIN before
        /// sending it.
        /// </summary>
        public virtual async Task<IParentalResult> ServerVerifyPin (string pin, string loginToken, ClassificationCategory parentalLevel)
		{
			var pinVerifyResponse = await ParentalRequestFactory.verifyPinRequest (pin, loginToken, parentalLevel).GetAsync(LogLevel.Full);
			return await pinVerifyResponse.ToParentalResult();
		}

        /// <summary>
        /// Sends only the login token; the factory adds the device ID and version.
        /// </summary>
        public virtual async Task<IParentalResult> ResetParentalPin (string loginToken)
		{
			var pinResetResponse = await ParentalRequestFactory.resetPinRequest (loginToken).GetAsync(LogLevel.Full);
            return await pinResetResponse.ToParentalResult();
		}

        #endregion
	}
}
