namespace Phoenix.Core
{
    public partial interface IDialogFlowWorker
    {
    }
}
