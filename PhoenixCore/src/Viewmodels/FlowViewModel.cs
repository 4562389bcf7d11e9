namespace Phoenix.Core
{
    /// <summary>
    /// The older name of <see cref="PhxFlowViewModel"/>, a screen that is a step of a flow.
    /// </summary>
    public partial class FlowViewModel : PhxFlowViewModel
    {
    }
}
