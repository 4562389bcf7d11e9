namespace Zenvimex.Core
{
    public partial interface IZenvimexApplicationSettings
    {
        /// <summary>True once a TV channel scan has completed on the box.</summary>
        bool TVScanComplete { get; set; }
    }
}
