namespace Phoenix.Core
{
    /// <summary>
    /// Plays an asset: live assets go to the live player, others through entitlement, resume,
    /// cast and config to the on-demand player.
    /// </summary>
    public partial interface IMediaFlowWorker : IAssetFlowWorker
    {
        IMediaFlowWorker ShouldPresentFullscreenIfLive(bool fullscreen);

        IMediaFlowWorker ShouldPerformConfigRequestPriorToTransition(bool performConfigRequestPriorToTransition);

        IMediaFlowWorker ShouldResumePlaybackIfPossible(bool shouldResumePlayback);

        IMediaFlowWorker ShouldFailAndDeferAuthIfAuthRequired(bool shouldFailAndDefer);

        IMediaFlowWorker ShouldUseDownloadedContentIfApplicable(bool shouldUseDownloadedContent);

        IMediaFlowWorker ShouldApplyCarouselFilters(ICarouselTileViewModelFilterSelection filterSelection);

        IMediaFlowWorker WithEntitlementBypass(EntitlementType entitlementBypass);
    }
}
