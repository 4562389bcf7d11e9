using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// Settings that are kept between runs: <see cref="ReloadAsync"/> reads them from their store
    /// and <see cref="PersistAsync"/> writes them back.
    /// </summary>
    public partial interface ISettings
    {
        Task ReloadAsync();

        Task PersistAsync();
    }
}
