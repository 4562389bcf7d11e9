/*
 * Content group source that returns the group's own assets only when its AuthVisibility matches
 * the current sign-in state, and an empty list otherwise.
 */
using Zenvimex.API.Authentication;
using Phoenix.Core;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public class EmbedDataSource : ContentGroupDataSource
    {
        protected IZenvimexAuthenticationSession _authSession;

        public EmbedDataSource(CanvasContentGroup contentGroup) : base(contentGroup)
        {
            _authSession = MvvmCross.Platform.Mvx.Resolve<IZenvimexAuthenticationSession>();
        }

        public override CanvasContentGroup Fetch()
        {
            CanvasContentGroup result = _baseData.ShallowClone();

            // Sign-in state is read on every Fetch, so a login change shows on the next fetch. ALL
            // always passes, and any other visibility value yields no items.
            if ((_baseData.AuthVisibility == AuthVisibility.AUTHENTICATED && _authSession.IsAuthenticated)
                || (_baseData.AuthVisibility == AuthVisibility.UNAUTHENTICATED && !_authSession.IsAuthenticated)
                || (_baseData.AuthVisibility == AuthVisibility.ALL))
            {
                result.AssetItems = _baseData.AssetItems;
            }
            else
            {
                result.AssetItems = new System.Collections.Generic.List<AssetBase>();
            }

            OnFetch(result);

            return result;
        }
    }
}
