namespace Phoenix.Core
{
    public enum PinFlowContext
    {
        ACCESS,
        NAVIGATION
    }
}
