namespace Phoenix.Core
{
    public interface IDialogFlowWorker
    {
    }
}
