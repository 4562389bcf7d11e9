namespace SwitchDRMPlayer
{
	/// <summary>
	/// Event type 
	/// <p>
	/// This enum defines what kind of ActiveCloakEvent is being indicated that may need
	/// handling depending on the current state of the player.
	/// </summary>
	public enum ActiveCloakEventType
	{
		/// <summary>
		/// Indicates that a new license has been updated for playback. Nothing needs to be
		/// done regarding this event.
		/// </summary>
		LicenseUpdated,

		/// <summary>
		/// Indicates that the media has begun playback on the device. When value1 is 1, 
		/// this indicates resume. Otherwise, this indicates a new playback session.
		/// </summary>
		PlaybackStarted,

		/// <summary>
		/// Indicates that the player encountered a fatal playback error. This event usually 
		/// triggers a HOST secure read state transition and takes the player out of the playing state.
		/// </summary>
		PlaybackError,

		/// <summary>
		/// Indicates an HTTP error has occurred when value1 is 0.
		/// Error definition can be retrived using ActiveCloakEventHandler.GetEvent.
		/// </summary>
		HOST_NOT_FOUND_ERROR,

		/// <summary>
		/// Indicates a failure to open HTTP session (Internet open failed) when value1 is 1.
		/// Error definition can be retrived using ActiveCloakEventHandler.GetEvent.
		/// </summary>
		HttpOpenFailedError,

		/// <summary>
		/// Indicates a failure  to connect to an http server (Outgoing connection failed) when value1 is 2.
		/// Error definition can be retrived using ActiveCloakEventHandler.GetEvent.
		/// </summary>
		HttpConnectFailedError,

		/// <summary>
		/// Indicates cannot complete until timeout/retry count exceeded (or an ERROR_INTERNET) when value1 is 3.
		/// Error definition can be retrived using ActiveCloakEventHandler.GetEvent.
		/// </summary>
		HttpSendRequestError,

		/// <summary>
		/// Indicates data error, retry again when value1 is 4.
		/// Error definition can be retrived using ActiveCloakEventHandler.GetEvent.
		/// </summary>
		HttpRecvResponseError,

		/// <summary>
		/// Indicates failure to parse received HTTP data when value1 is 5.
		/// Error definition can be retrived using ActiveCloakEventHandler.GetEvent.
		/// </summary>
		HttpParseResponseError,

		/// <summary>
		/// Indicates failure to parse received HTTP HTTP status when value1 is 6.
		/// Error definition can be retrived using ActiveCloakEventHandler.GetEvent.
		/// </summary>
		HttpInvalidResultError,

		/// <summary>
		/// Indicates too many times redirect  when value1 is 7.
		/// Error definition can be retrived using ActiveCloakEventHandler.GetEvent.
		/// </summary>
		TOO_MANY_REDIRECT_ERROR,

		/// <summary>
		/// Indicates redirect received but failed when value1 is 8.
		/// Error definition can be retrived using ActiveCloakEventHandler.GetEvent.
		/// </summary>
		REDIRECT_FAILED_ERROR,

		/// <summary>
		/// Indicates the deviceis likely rooted. Playback will end. Indicates that the device is likely rooted. 
		/// Playback will end, since the Android device db has been overwritten.
		/// Error definition can be retrived using ActiveCloakEventHandler.GetEvent.
		/// </summary>
		DrmInitError,

		/// <summary>
		/// Response body reading error. Content-Length unmatched or something like that. Connection error? when value1 is 9.
		/// Error definition can be retrived using ActiveCloakEventHandler.GetEvent.
		/// </summary>
		READ_FAILED_ERROR,

		/// <summary>
		/// Indicates that playback has stopped. Call Stop to stop playback manually.
		/// </summary>
		PLAYBACK_STOPPED,
	
		/// <summary>
		/// Indicates that media playback position changed. The new bookmark can be retrieved
		/// via GetBookmark.
		/// </summary>
		PositionChanged,
		
		/// <summary>
		/// Indicates that media playback bitrate changed. The new bitrate can be accessed as value1
		/// </summary>
		BitrateChanged,
		
		/// <summary>
		/// Indicates that device provisioning is needed. Playback will end.(PROVISION NEEDED)
		/// </summary>
		PROVISION_NEEDED,
		
		/// <summary>
		/// Indicates that media playback has completed.
		/// </summary>
		PlaybackCompleted,

		/// <summary>
		/// Indicates that media playback duration changed. This is particularly useful when
		/// playback a live streaming title, in which the initial configured duration may be
		/// longer or shorter than the actual media content.
		/// </summary>
		DURATION_CHANGED,

		/// <summary>
		/// Indicates that player has started communicating with SWITCH DRM server.
		/// </summary>
		HEARTBEAT,

		/// <summary>
		/// Indicates that player has started video playback.
		/// </summary>
		STREAMING,

		/// <summary>
		/// Indicates that DRM process has been started .
		/// </summary>
		DRMSTATE_CHANGED,

		/// <summary>
		/// Indicates that audio language has been changed .
		/// </summary>
		AUDIOLANGUAGE_CHANGED,

		/// <summary>
		/// Indicates that subtitle language has been changed .
		/// </summary>
		SUBTITLELANGUAGE_CHANGED,

		/// <summary>
		/// Indicates that license update failed, player is attempting to do auto-reconnect.
		/// The value of this event is used to report on abuse detection.
		/// </summary>
		LICENSE_UPDATE_FAILED,
		
		
		/// <summary>
		/// Indicates that the HOST secure clock has been updated.
		/// </summary>
		SECURECLOCK_UPDATED,

		/// <summary>
		/// Indicates that there was a failure in updating the secure clock.
		/// </summary>
		SECURECLOCK_UPDATE_FAILED,

		/// <summary>
		/// Indicates that abuse has been detected. Abuse can be simultaneous usage of
		/// a title, rapid seek etc.
		/// </summary>
		ABUSE_DETECTED,
		
		/// <summary>
		/// Indicates that external display restriction is changed.
		/// </summary>
		ExternalDisplayRestrictionChanged,

		/// <summary>
		/// Internal error. Playback will end.
		/// </summary>
		INTERNAL_ERROR,


		/// <summary>
		/// Indicates that Http sink is not available.
		/// </summary>
		HttpsServerUnreachable,

		/// <summary>
		/// Indicates that no license found. Playback will end.
		/// </summary>
		DRM_LICENSE_NOT_FOUND,

		/// <summary>
		/// Indicates that invalid license, Plaback will end.
		/// </summary>
		DRM_INVALID_LICENSE,

		/// <summary>
		/// Indicates that the license has expired. Playback will end.
		/// </summary>
		DRM_EXPIRED_LICENSE,

		/// <summary>
		/// Indicates that requested content rights are not available.
		/// </summary>
		DRM_RIGHTS_NOT_AVAILABLE,

		/// <summary>
		/// Indicates that the device is likely rooted. Playback will end.
		/// </summary>
		RootDetected,

		/// <summary>
		/// Indicates that the device is not rooted.
		/// </summary>
		RootNotDetected,

		/// <summary>
		/// Indicates that decryption of media with a provided key has failed. Playback will end.
		/// </summary>
		DRM_DECRYPT_FAILED,

		/// <summary>
		/// Indicates that generation of DRM license challenge has failed. Playback will end.
		/// </summary>
		DRM_GENERATE_CHALLENGE_FAILED,

		/// <summary>
		/// Indicates a failure to common DRM initialization. Playlback will end.
		/// </summary>
		DrmCommonInitFailed,

		/// <summary>
		/// Indicates that DRM license is unable to bind with HOST for playback. Playback will end.
		/// </summary>
		DRM_BIND_FAILED,

		/// <summary>
		/// Indicates that generation of license ack failed. Player will continue playback and transition to FREE.
		/// </summary>
		DRM_GENERATE_LICENSE_ACK_FAILED,

		/// <summary>
		/// Indicates that processing of license response failed. Player will continue playback and transition to FREE.
		/// </summary>
		DRM_PROCESS_LICENSE_RESPONSE_FAILED,

		/// <summary>
		/// Indicates that the media has starting playing. Supercede by STREAMING event.
		/// This event is being phased out.
		/// </summary>
		MediaStarted,

		/// <summary>
		/// Indicates retrying a connection after a failed connection attempt.
		/// </summary>
		RETRYING_CONNECTION,

		/// <summary>
		/// Indicates that the connection has been successfully reestablished after a failed attempt.
		/// </summary>
		CONNECTION_SUCCESSFULLY_REESTABLISHED,
		/// <summary>
		/// This member has no summary; only its name indicates what it means.
		/// </summary>
		PROXY_RECONNECTED,

		/// <summary>
		/// Indicates procressing of DRM maintenance
		/// </summary>
		DRM_MAINTENANCE_PROGRESS,

		/// <summary>
		/// Indicates that enforcement of external display restrictions was successful.
		/// </summary>
		ExternalDisplayRestrictionEnforced,

		/// <summary>
		/// Indicates that enforcement of external display restrictions was unsuccessful and playback will end.
		/// </summary>
		EXTERNAL_DISPLAY_RESTRICTION_FAILURE,

		/// <summary>
		/// Indicates content has multiple audio streams.
		/// </summary>
		MULTIPLE_AUDIO_STREAMS,

		/// <summary>
		/// Indicates that the player could not find the default audio stream.
		/// </summary>
		DEFAULT_AUDIO_STREAM_NOT_FOUND,

		/// <summary>
		/// Indicates content has multiple subtitle streams.
		/// </summary>
		MULTIPLE_SUBTITLE_STREAMS,

		/// <summary>
		/// Indicates that the player could not find the default subtitle stream.
		/// </summary>
		DEFAULT_SUBTITLE_STREAM_NOT_FOUND,

		/// <summary>
		/// Indicates that the manifest is invalid
		/// </summary>
		MANIFEST_INVALID,

		/// <summary>
		/// Indicates the player could not set the intial playback position for a video asset.
		/// </summary>
		SET_BOOKMARK_ERROR,

		/// <summary>
		/// Indicates that the player entered buffering state.
		/// </summary>
		BufferingStart,

		/// <summary>
		/// Indicates that the player exited buffering state.
		/// </summary>
		BufferingEnd,

		/// <summary>
		/// indicates that the timed metadata does not exist in the manifest
		/// </summary>
		TIMED_METADATA_UPDATED,
		
		/// <summary>
		/// indicated SKE Entitlement Error
		/// </summary>
		SKE_ENTITLEMENT_ERROR
	}

	/// <summary>
	/// Receives player events. The meaning of value1 to value4 depends on the event type. For
	/// example, BitrateChanged carries the new bitrate in value1, and PlaybackStarted uses value1
	/// == 1 to mean a resume.
	/// </summary>
	public interface IActiveCloakEventListener
	{
		/// <summary>
		/// The error codes quoted for value1 (0 to 9) are separate from the enum's own ordinal
		/// values, so neither should be used in place of the other.
		/// </summary>
		void OnEvent (ActiveCloakEventType type, long value1, long value2, long value3, string value4);
	}

	/// <summary>
	/// The streaming formats the player can be given.
	/// </summary>
	public enum ActiveCloakUrlType
	{
		Hls,
		SmoothStream,
		Dash
	}

	// NOTE: The C++ name of this enum is ACSendUrlRequestReason
	public enum ActiveCloakSendUrlRequestReason
	{
		/// <summary>
		/// The reason a URL request is being sent to the listener.
		/// </summary>
		LicenseAcquisition,
		LicenseAck,
		SecureClockUpdate,
		TelemetryRequest
	}

	/// <summary>
	/// Lets the app replace or cancel the URL that the player is about to request.
	/// </summary>
	public interface IActiveCloakSendUrlRequestListener
	{
		// defaultUrl is the calculated URL by the Android native application as what the stock
		// behavior would be.
		// The function should return value the URL to use, or null to cancel the request.	
		string GetLicenceUrl(string defaultUrl);
	}

	/// <summary>
	/// The values are spaced apart (0, 100000, 200000) rather than numbered in sequence, so code
	/// that relies on the exact numbers must not renumber them.
	/// </summary>
	public enum SampleMimeTypes
	{
		MT_OTHER = 0,
		MT_AC3 = 100000,
		MT_EC3 = 200000
	}
}
