namespace Phoenix.Core
{
    public enum PinFlowState
    {
    }
}
