/*
 * Builds the query options for content discovery requests from the application settings and the
 * authentication session. Each value is read fresh on every access, so a change to settings or
 * parental level shows up on the next read. Subclasses supply the product and auto-suggest
 * identifiers.
 */
using Zenvimex.API.Authentication;
using Phoenix.Core;

namespace Zenvimex.Core {
    public abstract class ZenvimexContentDiscoveryConfig : IZenvimexContentDiscoveryConfig {

        protected readonly IApplicationSettings _settingsService;
        protected readonly IZenvimexAuthenticationSession _authSession;

        public abstract string Product { get; }
        public abstract string AutoSuggestRID { get; }

        public ZenvimexContentDiscoveryConfig(IApplicationSettings settingsService, IZenvimexAuthenticationSession authSession) {
            this._settingsService = settingsService;
            this._authSession = authSession;
        }

        /// <summary>
        /// With viewing-based suggestions off, the plain metadata key is returned whatever the
        /// package flag says. With them on, the package flag picks between the package-only key and
        /// the package-select key.
        /// </summary>
        public string DOpt {
            get {
                if (_settingsService.SuggestionsBasedOnViewing) {
                    if (_settingsService.ShowProgramsInPackageOnly) {
                        return ZenvimexQueryDOptKeyPair.MIDDLEWARE_RECOMMENDATION_METADATA_PACKAGE;
                    } else {
                        return ZenvimexQueryDOptKeyPair.MIDDLEWARE_RECOMMENDATION_METADATA_PACKAGE_SELECT;
                    }
                } else {
                    return ZenvimexQueryDOptKeyPair.MIDDLEWARE_RECOMMENDATION_METADATA;
                }
            }
        }

        /// <summary>
        /// Only MOVIE gets the key that includes assets. Every other content type gets the plain
        /// metadata key.
        /// </summary>
        public string ContentTypeDOpt(ContentItemType contentType) {
            if (contentType == ContentItemType.MOVIE) {
                return ZenvimexQueryDOptKeyPair.RECOMMENDATION_METADATA_INCLUDE_ASSETS;
            } else {
                return ZenvimexQueryDOptKeyPair.RECOMMENDATION_METADATA;
            }
        }

        /// <summary>
        /// Read from the session on each call rather than stored, so it follows changes in parental
        /// level.
        /// </summary>
        public ClassificationCategory DPG {
            get {
                return _authSession.ParentalLevel;
            }
        }

        public string UserListProduct {
            get {
                return "";
            }
        }
    }
}
