/*
 * Holds one asset's continue-watching progress: its Id, show Id and completion value, plus the
 * whole asset serialised as an XML string.
 */
namespace Zenvimex.Core
{
    public class ContinueWatchingCompletionRecord
    {
        public string AssetId { get; set; }
        public string ShowId { get; set; }
		public double Completion { get; set; }
		public string RawAsset { get; set; }
        
        public override string ToString()
        {
            return string.Format("[ContinueWatchingCompletionRecord: AssetId={0}, ShowId={1}, Completion={2}]", AssetId, ShowId, Completion);
        }
    }
}
