/*
 * Finds the app-specific settings folder and reads or writes two XML files in it: settings.xml for
 * app settings and account.xml for login data. Reads go through GetSettingsNodeAsync, which parses
 * the whole file and returns the first element with the requested name. Writes go through
 * WriteItAsync. Both hold a per-file AsyncLock, so a read and a write of the same file never
 * overlap, while the two files never wait on each other. The folder service is resolved from Mvx
 * on every call.
 */
using MvvmCross.Platform;
using PCLStorage;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Phoenix.Core;

namespace Zenvimex.Core
{
    public static class PCLStorageUtils
    {
        public const string SETTINGS_FILE_NAME = "settings.xml";
        public const string LOGIN_SETTINGS_FILE_NAME = "account.xml";

        public const string GENERAL_NODE_NAME = "general";
        public const string SETTINGS_NODE_NAME = "settings";
        public const string LOGIN_NODE_NAME = "loginData";
        public const string SEARCHES_NODE_NAME = "searches";
        public const string PREFERENCES_NODE_NAME = "preferences";

        /// <summary>
        /// Creates or opens the file as options says. When preventBackup is true, it asks the
        /// special-folders service to keep the file out of backups, passing only the file name, not
        /// a full path.
        /// </summary>
        public static async Task<IFile> CreateFileInFolderAsync(IFolder folder, string filename, CreationCollisionOption options, 
            bool preventBackup = false)
        {
            var file = await folder.CreateFileAsync(filename, options);

            if (preventBackup)
            {
                Mvx.Resolve<ISpecialFoldersService>().PreventFileBackup(filename);
            }
            return file;
        }
        ///<summary>
        /// Get the folder where the application settings should be stored.
        ///</summary>
        public static IFolder GetOrCreateSettingsFolder()
        {
            string settingsPath = Mvx.Resolve<ISpecialFoldersService>().GetOrCreateSpecialFolderPath(SpecialFolderType.ApplicationSpecific);
            // Blocks on the asynchronous folder lookup through .Result, so the calling thread
            // waits for the file system.
            return PCLStorage.FileSystem.Current.GetFolderFromPathAsync(settingsPath).Result;
        }

        ///<summary>
        /// Find a particular node in the settings document.
        ///</summary>
        public static bool GetTheNode(string nodeName, out IFolder settingsFolder, out IFile loadedFile, out XDocument doc, out XElement xElement)
        {
            // Reads settings.xml synchronously and returns true only when the file exists, is not
            // empty and contains nodeName. On false, outputs set before the failing step keep
            // their values: settingsFolder is always set, and doc is also set when only the node
            // is missing.
            settingsFolder = null;
            loadedFile = null;
            doc = null;
            xElement = null;

            settingsFolder = GetOrCreateSettingsFolder();

            try
            {
                // Any exception from the lookup counts as not found, including a missing file that
                // .Result wraps in an AggregateException.
                loadedFile = settingsFolder.GetFileAsync(SETTINGS_FILE_NAME).Result;
            }
            catch (Exception)
            {
                return false;
            }
            if (loadedFile == null)
            {
                return false;
            }

            string fileContents = loadedFile.ReadAllTextAsync().Result;
            if (string.IsNullOrEmpty(fileContents))
            {
                return false;
            }

            // Malformed XML is not caught here, so XDocument.Parse throws to the caller.
            doc = XDocument.Parse(fileContents);
            xElement = doc.Descendants(nodeName).FirstOrDefault();
            if (xElement == null)
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Guards settings.xml for GetAppSettingsNodeAsync and WriteAppSettingsAsync. account.xml
        /// has its own lock below.
        /// </summary>
        private static AsyncLock AppSettingsFileIOLock = new AsyncLock();

        private static AsyncLock LoginSettingsFileIOLock = new AsyncLock();

        /// <summary>
        /// Returns the first element named nodeName anywhere in the file. It returns null when the
        /// file is missing, is empty or lacks the node. All of this runs while filelock is held.
        /// </summary>
        public static async Task<XElement> GetSettingsNodeAsync(string nodeName, string filename, AsyncLock filelock)
        {
            using (await filelock.LockAsync())
            {
                IFolder folder = GetOrCreateSettingsFolder();

                IFile loadedFile = null;
                try
                {
                    loadedFile = await folder.GetFileAsync(filename);
                }
                catch (AggregateException ex)
                {
                    // A missing file can arrive wrapped in an AggregateException with exactly one
                    // inner exception. Only that case maps to null; any other aggregate is
                    // rethrown.
                    if (ex.InnerExceptions.Count == 1 && ex.InnerException is PCLStorage.Exceptions.FileNotFoundException)
                    {
                        return null;
                    }
                    else
                    {
                        throw ex;
                    }
                }
                catch (PCLStorage.Exceptions.FileNotFoundException)
                {
                    return null;
                }

                if (loadedFile == null)
                {
                    return null;
                }

                string fileContents = loadedFile.ReadAllTextAsync().Result;
                if (string.IsNullOrEmpty(fileContents))
                {
                    return null;
                }

                XDocument doc = XDocument.Parse(fileContents);
                return doc.Descendants(nodeName).FirstOrDefault();
            }
        }

        public static async Task<XElement> GetAppSettingsNodeAsync(string nodeName)
        {
            return await GetSettingsNodeAsync(nodeName, SETTINGS_FILE_NAME, AppSettingsFileIOLock);
        }

        public static async Task<XElement> GetLoginSettingsNodeAsync(string nodeName)
        {
            return await GetSettingsNodeAsync(nodeName, LOGIN_SETTINGS_FILE_NAME, LoginSettingsFileIOLock);
        }

        public static async Task WriteItAsync(IFile settingsFile, string newXMLData, AsyncLock fileLock)
        {
            // Taking the same lock as the matching read means a read through GetSettingsNodeAsync
            // cannot overlap this write.
            using (await fileLock.LockAsync()) 
            {
                await settingsFile.WriteAllTextAsync(newXMLData);
            }
        }

        public static async Task WriteAppSettingsAsync(IFile settingsFile, string newXMLData)
        {
            await WriteItAsync(settingsFile, newXMLData, AppSettingsFileIOLock);
        }

        public static async Task WriteLoginSettingsAsync(IFile settingsFile, string newXMLData)
        {
            await WriteItAsync(settingsFile, newXMLData, LoginSettingsFileIOLock);
        }
    }
}
