namespace Zenvimex.Go.Core
{
    public partial class SynopsisDeckPropertyChangedEventArgs
    {
    }
}
