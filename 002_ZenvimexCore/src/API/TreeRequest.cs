/*
 * Builds a chainable request for a category tree from the VOD API. The constructor seeds default
 * query parameters. Each With or SortedBy call overwrites one parameter or the URL and returns the
 * same instance, so calls can be chained. Within this class only WithRootNode sets the request
 * URL, combining the secure server base, the VOD site ID and the chosen root node. Most setters
 * also set _dirtyUrl after changing state.
 */
using Zenvimex.API.Authentication;

using Phoenix.Core;
using Phoenix.Core.Security;

namespace Zenvimex.Core.API
{
    /// <summary>
    /// Provides access to retrieve tree data from the Zenvimex VOD API.
    /// </summary>
    public class TreeRequest : BaseDataRequest, ITreeRequest
    {
        protected bool UseSortOrder { get; set; }

        protected CategorySortOrder SortOrder { get; set; }

        protected bool ShowAllEnabled { get; set; }

        IEndPoint EndPoint { get; set; }
        IHttpClientFactory ClientFactory { get; set; }
        IApplicationProperties ApplicationProperties { get; set; }
        IZenvimexAuthenticationSession AuthSession { get; set; }
        IMD5Hasher MD5 { get; set; }

        public TreeRequest(IHttpClientFactory clientFactory, IEndPoint endpoint, IApplicationProperties appProp, IZenvimexAuthenticationSession authSession, IMD5Hasher md5)
            : base(clientFactory)
        {
            EndPoint = endpoint;
            ClientFactory = clientFactory;
            ApplicationProperties = appProp;
            AuthSession = authSession;
            MD5 = md5;

            //Setting some defaults
            this.GetParams["apiVersion"] = "2";
            // These defaults stay in place unless a later call replaces them; showall remains
            // "false" unless WithShowAll is passed true.
            this.GetParams["format"] = "xml2";
            this.GetParams["showall"] = "false";

            _dirtyUrl = true;
        }

        public ITreeRequest WithRootNode(string rootNode)
        {
            // For example, site ID 12 and root node "movies" give the path
            // /api/categoryTree.class.api.php/GOgetAssets/12/movies under the secure base.
            this.WithUrl(this.EndPoint.SecureServerBase($"/api/categoryTree.class.api.php/GOgetAssets/{ApplicationProperties.VODSiteID}/{rootNode}"));
            _dirtyUrl = true;
            return this;
        }

        public ITreeRequest WithFilter(string filterId)
        {
            // A second call replaces the earlier filter id rather than adding another, and unlike
            // the other setters this one leaves _dirtyUrl unchanged.
            this.GetParams["filters"] = filterId;
            return this;
        }

        public ITreeRequest SortedBy(CategorySortOrder order)
        {
            this.UseSortOrder = true;
            this.SortOrder = order;
            // LATEST sends "latest" and POPULAR sends "pop"; any other enum value sends this
            // fallback string.
            string sortParam = "unhandledSortParam";
            switch (order)
            {
                case CategorySortOrder.LATEST:
                    sortParam = "latest";
                    break;
                case CategorySortOrder.POPULAR:
                    sortParam = "pop";
                    break;
            }

            this.GetParams["sort"] = sortParam;
            _dirtyUrl = true;
            return this;
        }

        public ITreeRequest WithShowAll(bool showall)
        {
            // Overwrites the "false" default set in the constructor.
            this.GetParams["showall"] = showall ? "true" : "false";
            _dirtyUrl = true;
            return this;
        }
    }
}
