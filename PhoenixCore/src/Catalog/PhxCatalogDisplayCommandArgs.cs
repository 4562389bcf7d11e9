using System.Collections.Generic;

namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// How a list's report of its shown cells is meant: Reset replaces every earlier report.
    /// </summary>
    public enum PhxCatalogDisplayType
    {
        Reset
    }

    /// <summary>
    /// What a catalog list reports to its view model's display command: the cells it shows now, in
    /// position order.
    /// </summary>
    public class PhxCatalogDisplayCommandArgs
    {
        public PhxCatalogDisplayCommandArgs(PhxCatalogDisplayType displayType, IList<PhxCatalogDisplayAttributes> displayAttributes)
        {
            DisplayType = displayType;
            DisplayAttributes = displayAttributes ?? new List<PhxCatalogDisplayAttributes>();
        }

        public PhxCatalogDisplayType DisplayType { get; private set; }

        public IList<PhxCatalogDisplayAttributes> DisplayAttributes { get; private set; }
    }
}
