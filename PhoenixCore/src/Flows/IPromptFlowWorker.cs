namespace Phoenix.Core
{
    public partial interface IPromptFlowWorker
    {
    }
}
