using System;
using System.Linq;
using MvvmCross.Plugins.Messenger;

namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// Published when the content of one or more kinds of catalog row has changed; rows of those
    /// types (through their <see cref="PhxCatalogTypeInvalidator"/>) and the data source caches
    /// react to it.
    /// </summary>
    public partial class PhxCatalogChangeMessage : MvxMessage
    {
        public PhxCatalogChangeMessage(object sender, PhxCatalogType catalogType, PhxCatalogChangeReason reason)
            : this(sender, reason, catalogType)
        {
        }

        public PhxCatalogChangeMessage(object sender, PhxCatalogChangeReason reason, params PhxCatalogType[] catalogTypes)
            : base(sender)
        {
            Reason = reason;
            CatalogTypes = catalogTypes ?? Array.Empty<PhxCatalogType>();
        }

        public PhxCatalogChangeReason Reason { get; private set; }

        /// <summary>
        /// The row types whose content changed; may be empty.
        /// </summary>
        public PhxCatalogType[] CatalogTypes { get; private set; }

        public bool ContainsTargetCatalogType(PhxCatalogType catalogType)
        {
            return CatalogTypes.Contains(catalogType);
        }
    }
}
