/*
 * Enumerations that GameAnalytics events take as arguments: ad errors, ad types and ad actions for
 * ad events, plus progression status, resource flow direction and error severity. Every enum
 * begins with Undefined, so its default value, 0, is Undefined.
 */
namespace GameAnalyticsSDK
{
    /// <summary>
    /// Game analytics ad sdk error.
    /// </summary>
    public enum GAAdError
    {
        Undefined,
        Unknown,
        Offline,	// No internet connection
        NoFill,		// Unable to load a fresh ad
        InternalError, // Internal error
        InvalidRequest, // Invalid request
        UnableToPrecache, // Unable to pre cache resource
    }

    /// <summary>
    /// Ad type for Ad sdk submit ad action.
    /// </summary>
    public enum GAAdType
    {
        Undefined,
        Video,
        RewardedVideo,
        Playable,
        Interstitial,
        OfferWall,
        Banner,
    }

    /// <summary>
    /// GameAnalytics ad events
    /// </summary>
    public enum GAAdAction
    {
        Undefined,
        Clicked,
        Show,
        FailedShow,
        RewardReceived,
        Request,
        Loaded,
    }

    /// <summary>
    /// Progression events status
    /// </summary>
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail,
    }

    /// <summary>
    /// Resource events flow type.
    /// </summary>
    public enum GAResourceFlowType
    {
        Undefined,
        /// <summary>
        /// Source and Sink give the direction of a resource event, gained or spent.
        /// </summary>
        Source,
        Sink,
    }
    
    /// <summary>
    /// Severity levels
    /// </summary>
    public enum GAErrorSeverity
    {
        Undefined,
        Debug,
        Info,
        Warning,
        Error,
        Critical,
    }
}
