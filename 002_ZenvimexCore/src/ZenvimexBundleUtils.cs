using System.Threading.Tasks;
using MvvmCross.Platform;
using PCLStorage;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Access to the files of the extracted setup bundle (setup.zip is unpacked into
    /// "setupBundleExtract" under the resources folder, with the copy, FAQ and terms files in "str").
    /// </summary>
    public class ZenvimexBundleUtils
    {
        public const string EXTRACT_FOLDER_NAME = "setupBundleExtract";
        public const string STRINGS_FOLDER_NAME = "str";

        /// <summary>
        /// Returns a file of the bundle's strings folder, for example "faq.default.xml". Throws
        /// PCLStorage's FileNotFoundException when the bundle holds no such file.
        /// </summary>
        public static async Task<IFile> GetStringsFileAsync(string fileName)
        {
            var resourcesPath = Mvx.Resolve<ISpecialFoldersService>().GetOrCreateSpecialFolderPath(SpecialFolderType.Resources);
            var extractPath = System.IO.Path.Combine(resourcesPath, EXTRACT_FOLDER_NAME);
            var extractFolder = await FileSystem.Current.LocalStorage.CreateFolderAsync(extractPath, CreationCollisionOption.OpenIfExists);
            var stringsFolder = await extractFolder.GetFolderAsync(STRINGS_FOLDER_NAME);
            return await stringsFolder.GetFileAsync(fileName);
        }
    }
}
