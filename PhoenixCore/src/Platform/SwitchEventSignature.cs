namespace Phoenix.Core
{
    public partial class SwitchEventSignature
    {
    }
}
