/*
 * Holds the login, PIN, parental-restriction and download options of the current account, and
 * moves them to and from the loginData element of account.xml. ReloadAsync fills the properties
 * from that element through PCLStorageUtils. PersistAsync opens or creates the file, rewrites the
 * element's attributes and writes the whole document back under the login-file lock. The stored
 * loggedIn flag is written from IsLoggedIn but read back into WasLoggedIn, so IsLoggedIn reflects
 * only the current session.
 */
using Zenvimex.API.Authentication;
using Phoenix.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using PCLStorage;

namespace Zenvimex.Core 
{
    ///<summary>
    ///The concrete implementation to retrieve, update, and persist the most recent log in data.
    ///</summary>
    public class ZenvimexLoginSettings : IZenvimexLoginSettings
	{
        /// <summary>
        /// Properties keep their type defaults until ReloadAsync runs; until then
        /// RestrictedChannelCodes is null.
        /// </summary>
        public ZenvimexLoginSettings()
        {
            
        }

        ///<summary>
        ///Reload the relevant data from persistent storage.
        ///</summary>
        public async Task ReloadAsync()
        {
            // Null means account.xml is missing, is empty or has no loginData element.
            XElement loginNode = await PCLStorageUtils.GetLoginSettingsNodeAsync(PCLStorageUtils.LOGIN_NODE_NAME);

            if (loginNode == null)
            {
                // With no stored data the state falls back to defaults: logged out, downloads
                // allowed over WIFI without a PIN, and no channel restrictions. PinHash,
                // usernames, token and categories are not touched and keep their current values.
                this.WasLoggedIn = false;
                this.IsLoggedIn = false;
                this.PinCheckAvailable = DateTime.MinValue;
                this.AccountProvider = AuthenticationProviderID.UNKNOWN;
                this.DownloadAccessEnabled = true;
                this.DownloadRequirePin = false;
                this.DownloadSupportedConnectionType = ConnectionType.WIFI;
                this.ChannelRestrictionsEnabled = false;
                this.RestrictedChannelCodes = new List<string>();
                return;
            }

            // loggedIn holds the IsLoggedIn value last persisted. It becomes WasLoggedIn, and
            // IsLoggedIn is left as it is.
            this.WasLoggedIn = loginNode.Attribute("loggedIn").ValueOrDefault(false);

            this.PinHash = loginNode.Attribute("pinHash").ValueOrDefault<string>(null);
            this.PinCheckAvailable = loginNode.Attribute("pinAvailable").ValueOrDefault(DateTime.MinValue);

            // Text that is absent or not recognised maps to UNKNOWN through
            // GetAuthenticationProviderID.
            this.AccountProvider = ZenvimexLoginUtils.GetAuthenticationProviderID(loginNode.Attribute("accountType").ValueOrDefault(""));
            this.EnteredUsername = loginNode.Attribute("enteredUsername").ValueOrDefault("");
            
            this.AgePreferenceCategory = loginNode.Attribute("agePreferenceCategory").ValueOrDefault("")
                .ToAgePreferenceCategory(AgePreferenceCategory.NOT_SET);

            this.ClassificationRestriction = loginNode.Attribute("classificationRestriction").ValueOrDefault("")
                .ToClassificationCategory(ClassificationCategory.UNKNOWN);

            // Codes are stored joined by '|'. For example "A|B" gives ["A","B"], and an empty
            // attribute gives an empty list rather than a list holding one empty code.
            string channelRestrictions = loginNode.Attribute("restrictedChannelCodes").ValueOrDefault("");
            this.RestrictedChannelCodes = string.IsNullOrEmpty(channelRestrictions)
                ? new List<string>() : channelRestrictions.Split('|').ToList();

            this.ChannelRestrictionsEnabled = loginNode.Attribute("restrictedChannelsEnabled").ValueOrDefault(false);

            this.NativePrompt = loginNode.Attribute("nativePrompt").ValueOrDefault<string>(null);

            this.DownloadAccessEnabled = loginNode.Attribute("downloadAccessEnabled").ValueOrDefault(true);
            this.DownloadRequirePin = loginNode.Attribute("downloadRequirePin").ValueOrDefault(false);
            this.DownloadSupportedConnectionType = loginNode.Attribute("downloadConnectionType").ValueOrDefault("").ToConnectionType(ConnectionType.WIFI);

            // Username, account id and token are loaded only for a stored logged-in session.
            // EnteredUsername falls back to Username when it was empty.
            if (this.WasLoggedIn)
            {
                this.Username = loginNode.Attribute("username").ValueOrDefault("");
                if (string.IsNullOrEmpty(this.EnteredUsername))
                {
                    this.EnteredUsername = this.Username;
                }
                this.AccountId = loginNode.Attribute("accountId").ValueOrDefault("");
                this.LoginToken = loginNode.Attribute("loginToken").ValueOrDefault("");
            }
        }

        ///<summary>
        ///Flush the relevant data to persistent storage.
        ///</summary>
        public async Task PersistAsync()
        {
            // Any exception from opening, reading, parsing or writing ends the method without
            // reaching the caller.
            try
            {
                IFolder folder = PCLStorageUtils.GetOrCreateSettingsFolder();
                // OpenIfExists keeps the existing contents, so attributes not set below survive
                // the rewrite. The file is also flagged to be kept out of backups.
                IFile settingsFile = await PCLStorageUtils.CreateFileInFolderAsync(folder, PCLStorageUtils.LOGIN_SETTINGS_FILE_NAME,
                    CreationCollisionOption.OpenIfExists, true);

                string fileContents = await settingsFile.ReadAllTextAsync();

                // The stored text is passed through ZenvimexApplicationSettings to get a document
                // before loginData is looked up.
                var currentSettingsAsXml = ZenvimexApplicationSettings.GetWellFormedSettingsDocument(fileContents);
                var loginNode = currentSettingsAsXml.Descendants(PCLStorageUtils.LOGIN_NODE_NAME).FirstOrDefault();

                // SetAttributeValue removes an attribute when given null, so a null PinHash or
                // EnteredUsername drops that attribute from the file.
                loginNode.SetAttributeValue("loggedIn", this.IsLoggedIn.ToString());
                loginNode.SetAttributeValue("pinHash", this.PinHash);
                loginNode.SetAttributeDateTimeValue("pinAvailable", this.PinCheckAvailable);
                loginNode.SetAttributeValue("accountType", this.AccountProvider.ToStorageText());
                loginNode.SetAttributeValue("enteredUsername", this.EnteredUsername);
                loginNode.SetAttributeValue("agePreferenceCategory", this.AgePreferenceCategory.ToString());
                loginNode.SetAttributeValue("classificationRestriction", this.ClassificationRestriction.ToString());

                // When not logged in, loginToken, username and accountId are not written, so any
                // values already in the file stay there.
                if (this.IsLoggedIn)
                {
                    loginNode.SetAttributeValue("loginToken", this.LoginToken);
                    loginNode.SetAttributeValue("username", this.Username);
                    loginNode.SetAttributeValue("accountId", this.AccountId);
                }

                // Joins codes with '|', so ["A","B"] becomes "A|B". A null or empty list is
                // written as an empty string, which ReloadAsync reads back as an empty list.
                loginNode.SetAttributeValue("restrictedChannelCodes",
                    (this.RestrictedChannelCodes != null && this.RestrictedChannelCodes.Any()) ? this.RestrictedChannelCodes.Aggregate((a, b) => a + 
                    "|" + b) : string.Empty);
                loginNode.SetAttributeValue("restrictedChannelsEnabled", this.ChannelRestrictionsEnabled.ToString());

                loginNode.SetAttributeValue("nativePrompt", this.NativePrompt ?? "");

                loginNode.SetAttributeValue("downloadAccessEnabled", this.DownloadAccessEnabled.ToString());
                loginNode.SetAttributeValue("downloadRequirePin", this.DownloadRequirePin.ToString());
                loginNode.SetAttributeValue("downloadConnectionType", this.DownloadSupportedConnectionType.ToString());

                var newString = currentSettingsAsXml.ToString();

                // The whole document, not only loginData, replaces the file contents.
                await PCLStorageUtils.WriteLoginSettingsAsync(settingsFile, newString);
            }
            catch (Exception)
            {
            }
        }
				
		public bool WasLoggedIn { get;set; }
		public bool IsLoggedIn { get;set; }
        public string PinHash { get; set; }
        public DateTime PinCheckAvailable { get; set; }

        public string LoginToken { get; set; }
        public string EnteredUsername { get; set; }
        public string Username { get;set; }
        public string AccountId { get; set; }
		public AgePreferenceCategory AgePreferenceCategory { get; set; }
        public ClassificationCategory ClassificationRestriction { get; set; }
        
        public bool ChannelRestrictionsEnabled { get; set; }
        public List<string> RestrictedChannelCodes { get; set; }
        public string NativePrompt { get; set; }

        public AuthenticationProviderID AccountProvider { get; set; }

        public bool DownloadAccessEnabled { get; set; }
        public bool DownloadRequirePin { get; set; }
        public ConnectionType DownloadSupportedConnectionType { get; set; }
        /// <summary>
        /// WatchlistCount is neither loaded by ReloadAsync nor saved by PersistAsync.
        /// </summary>
        public int WatchlistCount { get; set; }
    }
}
