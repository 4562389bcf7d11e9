namespace Zenvimex.Core
{
    public partial class PinSettingsViewModel
    {
    }
}
