/*
 * Counts as rich text only when the content holds at least one fragment.
 */
namespace Phoenix.Core
{
    public partial class PhxFormattedText
    {
        public bool IsRichText
        {
            get { return _contentValue != null && _contentValue.Fragments != null && _contentValue.Fragments.Count > 0; }
        }
    }
}
