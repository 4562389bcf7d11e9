namespace Phoenix.Core
{
    public interface IPromptFlowWorker
    {
    }
}
