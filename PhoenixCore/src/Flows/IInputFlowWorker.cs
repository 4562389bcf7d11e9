namespace Phoenix.Core
{
    public partial interface IInputFlowWorker
    {
    }
}
