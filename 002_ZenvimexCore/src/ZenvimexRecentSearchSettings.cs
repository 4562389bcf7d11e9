/*
 * Keeps an in-memory list of up to ten search terms, most recent first, for each account, and
 * stores it inside the searches element of settings.xml. Each account gets its own child element,
 * named "searches-" plus the MD5 hex of the account id, or of "guest" when there is none. The
 * constructor starts ReloadAsync in the background. AddRecentSearch and ClearRecentSearches change
 * only memory, and nothing reaches the file until PersistAsync is called.
 */
using MvvmCross.Platform;
using PCLStorage;
using Phoenix.Core;
using Phoenix.Core.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Zenvimex.Core
{
    ///<summary>
    ///The concrete implementation to retrieve and persists the recent search terms.
    ///</summary>
    public class ZenvimexRecentSearchSettings : IRecentSearchSettings<ISearchTerm>
    {
        ///<summary>
        ///By default only allow 10 recent searches.
        ///</summary>
        const int _searchLimit = 10;

        private readonly IZenvimexLoginSettings _loginSettings;
        private readonly IMD5Hasher _MD5Hasher;
        private List<ISearchTerm> _recentSearchTerms;

        public ZenvimexRecentSearchSettings(IZenvimexLoginSettings loginSettings, IMD5Hasher MD5Hasher)
        {
            _loginSettings = loginSettings;
            _MD5Hasher = MD5Hasher;
            _recentSearchTerms = new List<ISearchTerm>();
            // The reload runs on the thread pool and is not awaited, so the list may still be
            // empty when the constructor returns.
            Task.Run(() => ReloadAsync());
        }

        /// <summary>
        /// AccountId is read on each call, so the account at the time of each ReloadAsync or
        /// PersistAsync decides which element is used.
        /// </summary>
        private string GetSearchUserId()
        {
            return "searches-" + _MD5Hasher.ToHashedHexString(_loginSettings.AccountId ?? "guest");
        }

        /// <summary>
        /// Returns the live internal list, so changes made by the caller appear here and in the
        /// next PersistAsync.
        /// </summary>
        public IList<ISearchTerm> GetRecentSearches()
        {
            return _recentSearchTerms;
        }
        ///<summary>
        ///Clear the recent history of recent searches.
        ///</summary>
        public void ClearRecentSearches()
        {
            _recentSearchTerms.Clear();
        }

        ///<summary>
        ///Add a search term to the recent search collection.
        ///</summary>
        public void AddRecentSearch(ISearchTerm term)
        {
            // Terms are matched by their Term text only. A repeat removes the old entry and
            // inserts the new one at the front, leaving the count unchanged.
            var index = _recentSearchTerms.FindIndex(x => x.Term == term.Term);

            if (index >= 0)
            {
                _recentSearchTerms.RemoveAt(index);
                _recentSearchTerms.Insert(0, term);
            }
            else
            {
                _recentSearchTerms.Insert(0, term);

                // With ten stored terms, adding an eleventh gives Count 11, and RemoveRange(10, 1)
                // drops the oldest term at the end.
                if (_recentSearchTerms.Count > _searchLimit)
                {
                    _recentSearchTerms.RemoveRange(_searchLimit, _recentSearchTerms.Count - _searchLimit);
                }
            }            
        }

        ///<summary>
        ///Reload the search recent term history from persistent storage.
        ///</summary>
        public async Task ReloadAsync()
        {
            // The list is cleared first, so a missing file, searches node or user element leaves
            // it empty.
            if (_recentSearchTerms.Count > 0)
            {
                _recentSearchTerms.Clear();
            }

            XElement searchNode = await PCLStorageUtils.GetAppSettingsNodeAsync(PCLStorageUtils.SEARCHES_NODE_NAME);

            if (searchNode == null)
            {
                return;
            }

            XElement user = searchNode.Descendants(GetSearchUserId()).FirstOrDefault();

            if (user == null)
            {
                return;
            }

            // Each descendant of the user element becomes one term. Its text is passed as the
            // second constructor argument, and absent attributes are replaced by the given
            // fallbacks.
            foreach (var xSearchTerm in user.Descendants())
            {
                SearchTerm term = new SearchTerm(xSearchTerm.Attribute("queryTerm").ValueOrDefault(""), xSearchTerm.Value, 
                    xSearchTerm.Attribute("score").ValueOrDefault(0.0),xSearchTerm.Attribute("field").ValueOrDefault(""), 
                    xSearchTerm.Attribute("programId").ValueOrDefault(""), xSearchTerm.Attribute("index").ValueOrDefault(0));
                _recentSearchTerms.Add(term);
            }
        }

        ///<summary>
        ///Flush the settings to persistent storage.
        ///</summary>
        public async Task PersistAsync()
        {
            try
            {
                IFolder folder = PCLStorageUtils.GetOrCreateSettingsFolder();
                // OpenIfExists keeps the other settings already in the file. A missing searches
                // node or user element is created below.
                IFile settingsFile = await folder.CreateFileAsync(PCLStorageUtils.SETTINGS_FILE_NAME, CreationCollisionOption.OpenIfExists);

                string fileContents = await settingsFile.ReadAllTextAsync();
                var currentSettingsAsXml = ZenvimexApplicationSettings.GetWellFormedSettingsDocument(fileContents);

                var searchNode = currentSettingsAsXml.Descendants(PCLStorageUtils.SEARCHES_NODE_NAME).FirstOrDefault();
                if (searchNode == null)
                {
                    searchNode = new XElement(PCLStorageUtils.SEARCHES_NODE_NAME);
                    currentSettingsAsXml.Root.Add(searchNode);
                }

                var user = searchNode.Descendants(GetSearchUserId()).FirstOrDefault();
                if (user == null)
                {
                    user = new XElement(GetSearchUserId());
                    searchNode.Add(user);
                }

                // Old terms for this user are removed first, so the user element ends up holding
                // exactly the in-memory list, in the same order.
                user.Descendants().Remove();

                foreach (SearchTerm searchTerm in _recentSearchTerms)
                {
                    // Only the text, the score and, when not empty, the field are written. The
                    // other attributes that ReloadAsync reads are not stored.
                    var xSearchTerm = new XElement("term");
                    xSearchTerm.Value = searchTerm.Term;
                    xSearchTerm.SetAttributeValue("score", searchTerm.Score.ToString());
                    if (!string.IsNullOrEmpty(searchTerm.Field))
                    {
                        xSearchTerm.SetAttributeValue("field", searchTerm.Field);
                    }

                    user.Add(xSearchTerm);
                }

                var newString = currentSettingsAsXml.ToString();

                await PCLStorageUtils.WriteAppSettingsAsync(settingsFile, newString);
            }
            catch (Exception)
            {
            }
        }
    }
}
