namespace Zenvimex.Play.Droid
{
    /// <summary>
    /// The device's side of OzTAM audience measurement, whose events the core's
    /// OzTamSessionConsumer builds: halting it stops the progress reports of the session under way.
    /// Only the linker's include list names it.
    /// </summary>
    public class OZTAMService
    {
        /// <summary>True once progress reporting was halted.</summary>
        public bool ProgressHalted { get; private set; }

        public void HaltProgress()
        {
            ProgressHalted = true;
        }
    }
}
