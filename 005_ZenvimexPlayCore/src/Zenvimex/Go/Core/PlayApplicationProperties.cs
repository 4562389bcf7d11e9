
/*
 * Fixes this app's identity values by overriding BaseApplicationProperties with constant getters
 * for app name, product name, reportable name, product type and VOD site id.
 */
namespace Zenvimex.Go.Core
{
    public class PlayApplicationProperties : BaseApplicationProperties
    {
        public override string AppName
        {
            get
            {
                return "Zenvimex Now";
            }
        }
        public override string ProductName
        {
            get
            {
                return "PLAY2";
            }
        }

        /// <summary>
        /// This value differs from ProductName, so callers using it get "NOW" rather than "PLAY2".
        /// </summary>
        public override string ReportableProductName
        {
            get
            {
                return "NOW";
            }
        }

        public override Phoenix.Core.ProductType ProductType
        {
            get
            {
                return Phoenix.Core.ProductType.Play2;
            }
        }

        /// <summary>
        /// The site id is returned as a string, not a number.
        /// </summary>
        public override string VODSiteID
        {
            get 
            { 
                return "296";
            }
        }
    }
}
