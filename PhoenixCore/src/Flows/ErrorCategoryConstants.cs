namespace Phoenix.Core
{
    /// <summary>
    /// Error categories. Each has a reporting code, shown to the user and sent to analytics:
    /// "FE" and the category's number in three digits, e.g. FE006.
    /// </summary>
    public enum ErrorCategoryConstants
    {
        UKNOWN = 0,
        APP_ERROR_PARTIAL = 1,
        APP_ERROR_OFFLINE = 2,
        ERROR_NETWORK = 3,
        WEB_SERVICE_ERROR = 4,
        FE006 = 6,
        Playback_DISCO_Lookup_Failed_Error = 10,
        Playback_Channel_Not_Found_Error = 11,
        CannotCompleteOperationDueToNoBoxPaired = 20,
        UnableToRecordOnRemoteBox = 21,
        DeeplinkNoValidPathFound = 30,
        DeeplinkInvalidPathFound = 31
    }
}
