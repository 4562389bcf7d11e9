namespace Zenvimex.Core
{
    public partial class SearchSettingsViewModel
    {
    }
}
