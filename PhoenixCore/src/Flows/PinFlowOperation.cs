namespace Phoenix.Core
{
    public enum PinFlowOperation
    {
        SET,
        CHANGE,
        VERIFY
    }
}
