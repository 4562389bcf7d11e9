namespace Phoenix.Core
{
    public class SwitchEventSignature
    {
    }
}
