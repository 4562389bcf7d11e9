namespace Zenvimex.Core
{
    public partial class SystemSettingsViewModel
    {
    }
}
