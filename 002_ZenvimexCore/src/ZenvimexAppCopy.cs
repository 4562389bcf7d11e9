/*
 * Holds string identifiers and builds new ones on demand. Most identifiers are fixed values kept
 * in public static fields, and a few are `const`. The methods build an identifier in one of two
 * ways. Some join a fixed prefix to a caller value, an enum name or a casing helper's output.
 * Others pick one of two or three fixed identifiers from a flag or enum value. Nothing here reads
 * or writes shared state beyond those fields, so the calls can run in any order.
 */
using System;
using Phoenix.Core;
using Zenvimex.Core.Services;

namespace Zenvimex.Core
{
	/// <summary>
	/// The class has only static members and no instance state, so callers read its fields and call
	/// its methods directly on the type. A field's value is the string callers receive, so editing
	/// a value changes what every user of that field gets, even where the field name stays the
	/// same.
	/// </summary>
	public class ZenvimexAppCopy
	{

		/// <summary>
		/// These are plain `static string` fields, not `readonly`, so any code can reassign them at
		/// run time, and every caller reads the field's current value. Values may differ in
		/// spelling from their field names (for example `LOGIN_LOGIN_NOFOXTELACCOUNT_TEXT` holds a
		/// value with a different word in it), so go by the value, not the name.
		/// </summary>
		public static string COPY_OK = "OK";
		public static string COPY_CANCEL = "CANCEL";
		public static string COPY_RETRY = "RETRY";
		public static string COPY_ERROR = "ERROR";
		public static string COPY_SORRY = "SORRY";
		public static string COPY_HOLDUP = "HOLDUP";
		/// <summary>
		/// Unlike the fields above, these four are `const`. The compiler copies a `const` value
		/// into each calling assembly, so changing one here only takes effect in callers once they
		/// are recompiled. These four also cannot be reassigned.
		/// </summary>
		public const string COPY_OFFLINE_TITLE = "OfflineTitle";
		public const string COPY_OFFLINE_MESSAGE = "OfflineMessage";
		public const string COPY_OFFLINE_OK = "OfflineOK";
		public const string COPY_OFFLINE_ACTION = "OfflineAction";

		/// <summary>
		/// The field name prefix and the value prefix do not always match.
		/// `SEARCH_CLEAR_RECENT_TITLE` holds "SearchClear…" in mixed case, while its neighbours
		/// hold "SEARCH…" in upper case, so each value has to be copied exactly as written.
		/// </summary>
		public static string COPY_SEARCH_PLACEHOLDER = "SEARCHPlaceholder";
		public static string SEARCH_RECENT_SEARCHES_HEADING = "SEARCHRecentSearchesHeading";
		public static string SEARCH_CLEAR_RECENT_TITLE = "SearchClearRecentTitle";
		public static string SEARCH_CLEAR_RECENT_MESSAGE = "SearchClearRecentMessage";
		public static string SEARCH_NO_RECENT_MESSAGE = "SearchNoRecentMessage";
		public static string SEARCH_CLEAR_RECENT_SEARCHES_BUTTON = "SEARCHClearRecentSearchesButton";
		public static string SEARCH_CANCEL_SEARCH_BUTTON = "SEARCHCancelSearchButton";
		/// <summary>
		/// The "today" and "tomorrow" identifiers are not built the same way: the second value has
		/// "Results" plural. Callers that compare or build these strings must use the stored
		/// values, not a pattern.
		/// </summary>
		public static string SEARCH_RESULT_STARTS_TODAY = "SEARCHResultStartsToday";
		public static string SEARCH_RESULT_STARTS_TOMORROW = "SEARCHResultsStartsTomorrow";
		public static string ERROR_SEARCH_FAILED = "SEARCHOperationFailed";
		public static string SEARCH_POPULAR_SEARCHES = "SEARCHPopularSearches";
		public static string SEARCH_NO_RESULT_HEADER = "SEARCHNoResult";
		public static string SEARCH_RESULT_HEADER = "SEARCHResult";
		/// <summary>
		/// The caller's identifier is appended with no separator or case change. For example,
		/// "Movies" gives "SEARCHTabSearchResultCategoryMovies". A null argument adds nothing,
		/// because C# concatenation treats null as an empty string, so null returns the bare
		/// prefix.
		/// </summary>
		public static string COPY_SEARCH_TAB_SEARCHRESULTCATEGORY(string identifier) {
			return "SEARCHTabSearchResultCategory" + identifier;
		}

		public static string PRIVACY_TITLE = "PRIVACYTitle";
		public static string PRIVACY_ALLOW_REC_OUTSIDE_PACKAGE = "PRIVACYAllowRecOutsidePackage";
		public static string PRIVACY_SUGGESTIONS_BASED_VIEWING = "PRIVACYSuggestionsBasedViewing";

		public static string LOGIN_WELCOME_PROVIDER_TITLE_TEXT = "LOGINWelcomeProviderTitleText";
		public static string LOGIN_WELCOME_PROVIDER_MESSAGE_TEXT = "LOGINWelcomeProviderMessageText";
		public static string LOGIN_WELCOME_ZENVIMEX_PROVIDER_TEXT_UPPER = "LOGINWelcomeZenvimexProviderTextUpper";
		public static string LOGIN_WELCOME_ELTERA_PROVIDER_TEXT_UPPER = "LOGINWelcomeElteraProviderTextUpper";
		public static string LOGIN_WELCOME_NONUSER_TEXT = "LOGINWelcomeNonUserText";
		public static string LOGIN_WELCOME_SIGNUP_TEXT_UPPER = "LOGINWelcomeSignupTextUpper";
		public static string LOGIN_LOGIN_TITLE_TEXT = "LOGINLoginTitleText";
		public static string LOGIN_LOGIN_BUTTON_TEXT = "LOGINLoginButtonText";
		public static string LOGIN_FORGOT_USERNAME_PASSWORD_TEXT = "LOGINForgotUsernamePasswordText";
		public static string LOGIN_FORGOT_USERNAME_REGION = "switch://username";
		public static string LOGIN_FORGOT_PASSWORD_REGION = "switch://password";
		public static string LOGIN_USERNAME_PLACEHOLDER_TEXT = "LOGINUsernamePlaceholderText";
		public static string LOGIN_PASSWORD_PLACEHOLDER_TEXT = "LOGINPasswordPlaceholderText";
		public static string LOGIN_SIGNUP_TITLE = "LOGINSignupTitle";
		public static string LOGIN_LOGIN_NOFOXTELACCOUNT_TEXT = "LOGINLoginNoZenvimexAccountText";
		public static string LOGIN_KICKOFF_CONFIRMKICKDEVICE_TITLE_SUCCESS = "LOGINKickoffDeviceTitleSuccess";
		public static string LOGIN_KICKOFF_CONFIRMKICKDEVICE_TITLE_ERROR = "LOGINKickoffDeviceTitleError";
		public static string LOGIN_KICKOFF_LIST_TITLE_CAN_DEREGISTER = "LOGINKickoffListTitleCanDeregister";
		public static string LOGIN_KICKOFF_LIST_TEXT_CAN_DEREGISTER_PARENT = "LOGINKickoffListTextCanDeregisterParent";
		public static string LOGIN_KICKOFF_LIST_TITLE_CANT_DEREGISTER = "LOGINKickoffListTitleCantDeregister";
		public static string LOGIN_KICKOFF_LIST_TEXT_CANT_DEREGISTER = "LOGINKickoffListTextCantDeregister";
		public static string LOGIN_KICKOFF_LIST_CONFIRM = "LOGINKickoffListConfirm";
		public static string LOGIN_KICKOFF_LIST_CANCEL = "LOGINKickoffListCancel";
		/// <summary>
		/// A DEVMGMT field further down has the same name apart from its prefix but holds a
		/// different value ("DEVMGMTDevPrompt"). The two are separate identifiers, not aliases.
		/// </summary>
		public static string LOGIN_DEVICE_MANAGEMENT_DEVICE_PROMPT = "LOGINDevPrompt";
		/// <summary>
		/// The result has three parts: the fixed "LOGINProvider" prefix, the output of
		/// `StringUtilities.ToTitleCase(identifier, '_')`, and a "Title" suffix. The middle part
		/// depends entirely on that helper's handling of the underscore separator, so any change to
		/// the helper changes every identifier this method returns.
		/// </summary>
		public static string LOGIN_PROVIDER_TITLE(string identifier) {
			return "LOGINProvider" + StringUtilities.ToTitleCase(identifier,'_') + "Title";
		}

		public static string LOGOUT_TITLE = "LOGOUTTitle";
		public static string LOGOUT_MESSAGE = "LOGOUTMessage";
		public static string LOGOUT_EMAIL = "LOGOUTEmail";
		public static string LOGOUT_POSITION_ACTION_TITLE = "LOGOUTPositiveActionTitle";
		public static string LOGOUT_NEGATIVE_ACTION_TITLE = "LOGOUTNegativeActionTitle";

		public static string PARENTAL_HEADER = "PARENTALHeader";
		public static string PARENTAL_SUB_HEADER = "PARENTALSubHeader";
		public static string PARENTAL_INPUT_PIN_NEXT = "PARENTALInputPINNext";
		public static string PARENTAL_INPUT_PIN_CONFIRM = "PARENTALInputPINConfirm";
		public static string PARENTAL_RE_ENTER_PIN_HEADER = "PARENTALReEnterPINHeader";
		public static string PARENTAL_RE_ENTER_NEW_PIN = "PARENTALReEnterNewPIN";
		public static string PARENTAL_CREATE_PIN_HEADER = "PARENTALCreatePINHeader";
		public static string PARENTAL_SUCCESS_SET_PIN = "PARENTALSuccessSetPIN";
		public static string PARENTAL_SUCCESS_SET_PIN_TITLE = "PARENTALSuccessSetPINTitle";
		public static string PARENTAL_FAIL_SET_PIN = "PARENTALFailSetPIN";
		public static string PARENTAL_ENTER_PIN_HEADER = "PARENTALEnterPINHeader";
		public static string PARENTAL_ENTER_PIN_ACCESS = "PARENTALEnterPINAccess";
		public static string PARENTAL_ENTER_PIN_WATCH = "PARENTALEnterPINWatch";
		public static string PARENTAL_CONTROLS_MESSAGE = "PARENTALControlsMessage";
		public static string PARENTAL_TOGGLE_CONTROLS = "PARENTALToggleControls";
		public static string PARENTAL_CHANGE_PIN = "PARENTALChangePin";
		public static string PARENTAL_FORGOT_PIN = "PARENTALForgotPin";
		public static string PARENTAL_CHANGE_PIN_HEADER = "PARENTALChangePINHeader";
		public static string PARENTAL_ENTER_NEW_PIN = "PARENTALEnterNewPIN";
		public static string PARENTAL_CONFIRM_PIN_HEADER = "PARENTALConfirmPINHeader";
		public static string PARENTAL_CONFIRM_NEW_PIN = "PARENTALConfirmNewPIN";
		public static string PARENTAL_SUCCESS_CHANGE_PIN = "PARENTALSuccessChangePIN";
		public static string PARENTAL_FAIL_CHANGE_PIN = "PARENTALFailChangePIN";
		public static string PARENTAL_SELECT_CLASSIFICATION_TITLE = "PARENTALSelectClassificationTitle";
		public static string PARENTAL_SELECT_CLASSIFICATION_ALLOWED = "PARENTALSelectClassificationAllowed";
		public static string PARENTAL_SELECT_CLASSIFICATION_RESTRICTED = "PARENTALSelectClassificationRestricted";
		public static string PARENTAL_PIN_LOCK_TRY_AGAIN = "PARENTALPINLockTryAgain";
		public static string PARENTAL_PIN_LOCK_TRY_AGAIN_ONE_MINUTE = "PARENTALPINLockTryAgainOneMinute";
		public static string PARENTAL_PIN_LOCK_TRY_AGAIN_LESS_ONE_MINUTE = "PARENTALPINLockTryAgainLessOneMinute";
		/// <summary>
		/// These three PIN error values have no "PARENTAL" prefix, unlike the parental fields
		/// around them. Any code that groups identifiers by prefix will not find them under
		/// "PARENTAL".
		/// </summary>
		public static string ERROR_PIN_INCORRECT = "PINIncorrect";
		public static string ERROR_PIN_LAST_ATTEMPT = "PINLastAttempt";
		public static string ERROR_PIN_MISMATCH = "PINMismatch";
		public static string PARENTAL_PIN_LOCK_ATTEMPTS_REMAINING = "PARENTALPINLockAttemptsRemaining";
		public static string PARENTAL_CHANGE_PIN_BACK = "PARENTALChangePinBack";
		public static string PARENTAL_CHANGE_PIN_START_OVER = "PARENTALChangePinStartOver";
		public static string PARENTAL_RESET_PIN_HEADER = "PARENTALResetPINHeader";
		public static string PARENTAL_RESET_PIN_EMAIL = "PARENTALResetPINEmail";
		public static string PARENTAL_RESET_PIN_SEND_EMAIL = "PARENTALResetPINSendEmail";
		public static string PARENTAL_RESET_PIN_CANCEL = "PARENTALResetPINCancel";
		public static string PARENTAL_RESET_PIN_TITLE_ELTERA = "PARENTALPINElteraResetTitle";
		public static string PARENTAL_RESET_PIN_MESSAGE_ELTERA = "PARENTALPINElteraResetMessage";
		public static string PARENTAL_RESET_PIN_OK = "PARENTALResetPINOk";
		public static string PARENTAL_SET_MY_PIN = "PARENTALSetMyPIN";
		public static string PARENTAL_NOT_RIGHT_NOW = "PARENTALNotRightNow";
		public static string PARENTAL_RESET_PIN_EMAIL_SENT = "PARENTALResetPINEmailSent";
		/// <summary>
		/// The value contains "PINewPIN" with a single N between the two words; the next "new PIN"
		/// field spells it the same way. The string returned is exactly this text.
		/// </summary>
		public static string PARENTAL_RESET_PIN_NEW_PIN_EMAIL = "PARENTALResetPINewPINEmail";
		public static string PARENTAL_RESET_PIN_EMAIL_FAIL = "PARENTALResetPINEmailFail";
		public static string PARENTAL_RESET_PIN_NEW_PIN_EMAIL_FAIL = "PARENTALResetPINewPINEmailFail";
		/// <summary>
		/// These two use a mixed-case "Parental" prefix, and the message field's value ends in
		/// "Text" rather than "Message", so neither value can be derived from its field name.
		/// </summary>
		public static string COPY_PARENTAL_NOT_SET_PARENT_TITLE = "ParentalNotSetParentTitle";
		public static string COPY_PARENTAL_NOT_SET_PARENT_MESSAGE = "ParentalNotSetParentText";

		public static string DEVICE_MANAGEMENT_TITLE = "DEVMGMTTitle";
		public static string DEVICE_MANAGEMENT_REGISTRATIONS_REMAINING = "DEVMGMTRegistrationsRemaining";
		public static string DEVICE_MANAGEMENT_ABOUT = "DEVMGMTAboutText";
		public static string DEVICE_MANAGEMENT_THIS_DEVICE = "DEVMGMTThisDevice";
		public static string DEVICE_MANAGEMENT_DEVICE_PROMPT = "DEVMGMTDevPrompt";
		public static string DEVICE_MANAGEMENT_DEVICE_PROMPT_DISABLED = "DEVMGMTDevPromptDisabled";

		public static string LOGIN_KICKOFF_CONFIRMKICKDEVICE_TITLE = "LOGINKickoffDeviceTitle";
		public static string LOGIN_KICKOFF_CONFIRMKICKDEVICE_TEXT = "LOGINKickoffDeviceText";
		public static string LOGIN_KICKOFF_CONFIRMKICKDEVICE_OWNDEVICE_TEXT = "LOGINKickoffOwnDeviceText";
		public static string LOGIN_KICKOFF_CONFIRMKICKDEVICE_PRIMARYACTION = "LOGINKickoffDevicePrimaryAction";
		public static string LOGIN_KICKOFF_CONFIRMKICKDEVICE_SECONDARYACTION = "LOGINKickoffDeviceSecondaryAction";

		public static string COPY_DEREG_SELF_RESULT_TITLE = "DeregisterSelfResultTitle";
		public static string COPY_DEREG_OTHER_RESULT_TITLE = "DeregisterOtherResultTitle";
		public static string COPY_DEREG_SELF_RESULT_MESSAGE = "DeregisterSelfResultText";
		public static string COPY_DEREG_OTHER_RESULT_MESSAGE = "DeregisterOtherResultMessage";
		public static string COPY_DEREG_FAILURE = "DeregisterFailure";

		public static string FAQ_TITLE = "FAQTitle";

		public static string TC_TITLE = "TCTitle";
		public static string TC_POSITIVE_ACTION = "TCPositiveAction";
		public static string TC_NEGATIVE_ACTION = "TCNegativeAction";

		public static string TC_BLOCK_TITLE = "TCBlockTitle";
		public static string TC_BLOCK_MESSAGE = "TCBlockMessage";

		public static string FEEDBACK_TITLE = "FEEDBACKTitle";
		public static string FEEDBACK_PROMPT_MESSAGE = "FEEDBACKPromptMessage";
		public static string FEEDBACK_LONG_PROMPT_MESSAGE = "FEEDBACKLongPromptMessage";
		public static string FEEDBACK_SEND_BUTTON_TITLE = "FEEDBACKSendButtonTitle";
		public static string FEEDBACK_EMAIL_PLACEHOLDER_TEXT = "FEEDBACKEmailPlaceholderText";
		public static string FEEDBACK_MESSAGE_PLACEHOLDER_TEXT = "FEEDBACKMessagePlaceholderText";

		public static string FEEDBACK_SUCCESS_TITLE = "FeedbackSuccessTitle";
		public static string FEEDBACK_FAILED_TITLE = "FeedbackFailureTitle";
		/// <summary>
		/// This value is spelled "Feeback", without the d, while the failure value beside it is
		/// spelled "Feedback". Callers receive the strings exactly as stored.
		/// </summary>
		public static string COPY_FEEDBACK_SENT = "FeebackSuccess";
		public static string COPY_FEEDBACK_FAILED = "FeedbackFailure";


		public static string SETTINGS_VIDEO_QUALITY_TITLE = "SETTINGSVideoQualityTitle";
		public static string SETTINGS_VIDEO_QUALITY_SUBTITLE = "SETTINGSVideoQualitySubtitle";
		public static string SETTINGS_VIDEO_QUALITY_TEXT = "SETTINGSVideoQualityText";
		public static string SETTINGS_SOUND_QUALITY_TEXT = "SETTINGSSoundQualityText";
		/// <summary>
		/// All four quality helpers here add the output of `StringUtilities.ToProper` to a fixed
		/// prefix with no separator. The part after the prefix is whatever that helper returns for
		/// the argument, so callers should pass the same raw quality or type values every time to
		/// get matching identifiers.
		/// </summary>
		public static string SETTINGS_VIDEO_QUALITY_COST(string quality) {
		return "SETTINGSVideoQualityCost"+StringUtilities.ToProper(quality);
		}
		public static string SETTINGS_VIDEO_QUALITY_DESCRIPTION(string quality) {
		return "SETTINGSVideoQualityDescription"+StringUtilities.ToProper(quality);
		}
		public static string SETTINGS_SOUND_QUALITY_TYPE(string type) {
		return "SETTINGSSoundQualityType"+StringUtilities.ToProper(type);
		}
		public static string SETTINGS_SOUND_QUALITY_DESCRIPTION(string type) {
		return "SETTINGSSoundQualityDescription"+StringUtilities.ToProper(type);
		}

		/// <summary>
		/// The enum overload turns the member name from `ToString()` into a new form through
		/// `ToTitleCase(..., '_')` and adds "Title". The `ErrorCategoryConstants` value is a
		/// parameter, so C# overload resolution picks this method, not the string overload below,
		/// whenever an enum value is passed.
		/// </summary>
		public static string ERROR_TITLE(ErrorCategoryConstants code) {
			return StringUtilities.ToTitleCase(code.ToString(),'_') + "Title";
		}
		/// <summary>
		/// This works like ERROR_TITLE for enums but adds "Message". For a given category, both
		/// methods start with the same title-cased text.
		/// </summary>
		public static string ERROR_MESSAGE(ErrorCategoryConstants code) {
			return StringUtilities.ToTitleCase(code.ToString(),'_') + "Message";
		}
		/// <summary>
		/// The string overloads use a different pattern from the enum ones: a lower-case "_title"
		/// suffix with no casing change to the code. For example, "E100" gives "E100_title", while
		/// the enum overload would title-case the name and add "Title".
		/// </summary>
		public static string ERROR_TITLE(string code) {
			return code + "_title";
		}
		/// <summary>
		/// The code string is returned as-is, so the message identifier for a string code is the
		/// code itself. For example, "E100" gives "E100", which sits beside "E100_title" and
		/// "E100_prompt" from the other two string overloads.
		/// </summary>
		public static string ERROR_MESSAGE(string code) {
			return code;
		}
		/// <summary>
		/// This adds "_prompt" to the code, the third member of the set shared by the two string
		/// overloads above.
		/// </summary>
		public static string ERROR_PROMPT(string code) {
			return code + "_prompt";
		}

		public static string COPY_UPDATE_TITLE = "UpdateTitle";
		public static string COPY_SW_UPDATE_TITLE = "SWUpdateTitle";
		public static string COPY_FW_UPDATE_TITLE = "FWUpdateTitle";
		public static string COPY_UPDATE_MESSAGE = "UpdateMessage";
		public static string COPY_SW_UPDATE_MESSAGE = "SWUpdateMessage";
		public static string COPY_FW_UPDATE_MESSAGE = "FWUpdateMessage";
		public static string COPY_UPDATE_OK = "UpdateOk";
		public static string COPY_SW_MANDATORY_UPDATE_MESSAGE = "SWMandatoryUpdateMessage";
		public static string COPY_FW_MANDATORY_UPDATE_MESSAGE = "FWMandatoryUpdateMessage";
		public static string COPY_UPDATE_LATER = "UpdateLater";
		public static string COPY_UNSUPPORTED_TITLE = "UnsupportedTitle";
		public static string COPY_UNSUPPORTED_MESSAGE = "UnsupportedMessage";

		public static string SETTINGS_TITLE = "SETTINGSTitle";
		public static string SETTINGS_WELCOME_TEXT = "SETTINGSWelcomeText";
		public static string SETTINGS_FOOTER_LEFT_ITEM_TEXT = "SETTINGSFooterLeftItemText";
		public static string SETTINGS_FOOTER_RIGHT_ITEM_TEXT = "SETTINGSFooterRightItemText";

		public static string DIALOG_FOOTER_BUTTON_TITLE = "DLGFooterButtonTitle";

		public static string CONTENT_IS_PARENTAL_PROTECTED_MESSAGE = "CONTENTIsParentalProtectedMessage";
		public static string CONTENT_IS_PACKAGE_PROTECTED_MESSAGE = "CONTENTIsPackageProtectedMessage";

		public static string SIGNUP_TITLE = "WELCOMESignupTitle";
		public static string SIGNUP_TEXT = "LOGINSignupText";
		public static string SIGNUP_BUTTON_TEXT = "LOGINSignupButtonText";

		public static string PLAYER_CONNECTION_SWITCH_TEXT = "PLAYERNetworkSwitchText";
		public static string PLAYER_RECONNECTING_SWITCH_TEXT = "PLAYERReconnectNetworkSwitchText";

		public static string CONFIRM_EXIT_DLG_TITLE = "ConfirmExitDlgTitle";
		public static string CONFIRM_EXIT_DLG_MSG = "ConfirmExitDlgMsg";

		public static string TIMER_SETTINGS_TITLE = "TMRSTGTitle";
		public static string TIMER_SETTINGS_SUB_HEADING = "TMRSTGSubHeading";
		public static string TIMER_SETTINGS_MESSAGE = "TMRSTGMessage";
		public static string TIMER_SETTINGS_OPTION_DISPLAY_TEXT = "TMRSTGDisplayText";
		/// <summary>
		/// True picks the plural identifier and false picks the singular one, so the caller must
		/// decide plurality from its own count before calling.
		/// </summary>
		public static string TIMER_SETTINGS_OPTION_PROMPT_DISPLAY_TEXT(bool plural) {
			if (plural) {
				return "TMRSTGPromptTextPlural";
			}else{
				return "TMRSTGPromptText";
			}
		}

		public static string CLASSIFICATION_RESTRICTION_TITLE = "CLSRESTitle";
		public static string CLASSIFICATION_RESTRICTION_SUB_HEADING = "CLSRESSubHeading";
		public static string CLASSIFICATION_RESTRICTION_MESSAGE = "CLSRESMessage";
		/// <summary>
		/// The enum member name is appended after an underscore. For a defined member, `ToString()`
		/// gives that member's name. For a numeric value that matches no member, it gives the
		/// number, so such input still returns a string rather than throwing.
		/// </summary>
		public static string CLASSIFICATION_RESTRICTION_OPTION_DISPLAY_TEXT(ClassificationCategory classification) {
			return "CLSRESDisplayText_" + classification.ToString ();
		}

		public static string CHANNEL_RESTRICTION_TITLE = "CHRESTitle";
		public static string CHANNEL_RESTRICTION_SUB_HEADING = "CHRESSubHeading";
		public static string CHANNEL_RESTRICTION_MESSAGE = "CHRESMessage";
		public static string CHANNEL_RESTRICTION_APPLY_TITLE = "CHRESApplyTitle";

		public static string AGE_PREFERENCE_TITLE = "AGEPRFTitle";
		/// <summary>
		/// With onboarding true, "_OB" is appended to the base identifier. The same flag drives
		/// AGE_PREFERENCE_MESSAGE and AGE_PREFERENCE_OPTION_DISPLAY_TEXT, so passing one value to
		/// all three keeps a screen's identifiers in the same variant.
		/// </summary>
		public static string AGE_PREFERENCE_SUB_HEADING(bool onboarding) {
			if (onboarding) {
				return "AGEPRFSubHeading_OB";
			} else {
				return "AGEPRFSubHeading";
			}
		}
		/// <summary>
		/// This follows the same flag rule as the subheading: true gives "AGEPRFMessage_OB", false
		/// gives "AGEPRFMessage".
		/// </summary>
		public static string AGE_PREFERENCE_MESSAGE(bool onboarding) {
			if(onboarding) {
				return "AGEPRFMessage_OB";
			}else{
				return "AGEPRFMessage";
			}
		}

		public static string DOWNLOAD_SETTINGS_TITLE = "DLSettingsTitle";
		public static string DOWNLOAD_ACCESS_ITEM_TEXT = "DLAccessItemText";
		public static string DOWNLOAD_ACCESS_ITEM_TEXT_FOOTER = "DLAccessItemTextFooter";
		public static string DOWNLOAD_REQUIRE_PIN_ITEM_TEXT = "DLRequirePinItemText";
		public static string DOWNLOAD_DATA_SETTINGS_HEADER = "DLDataSettingsHeader";
		/// <summary>
		/// Only `ConnectionType.WiFi` gives the "_WIFI" identifier. Every other value, including
		/// any undefined numeric value, falls to "_ALL". `Equals` here compares the enum values, so
		/// it behaves like `==` for this check.
		/// </summary>
		public static string DOWNLOAD_DATA_SETTINGS_ITEM_TEXT(ConnectionType connType) {
			if(connType.Equals(ConnectionType.WiFi)) {
				return "DLDataSettingsItem_WIFI";
			}else{
				return "DLDataSettingsItem_ALL";
			}
		}
		public static string DOWNLOAD_NO_CONTENT = "DLNoContent";
		public static string DOWNLOAD_GO_TO = "DLGoTo";
		public static string SETTINGS_GO_TO = "SettingsGoTo";
		public static string DOWNLOAD_OFFLINE_NOTIFICATION = "DLOfflineNotification";
		public static string DOWNLOAD_CONNECTION_NOTIFICATION = "DLConnectionNotification";
		public static string DOWNLOAD_BACK_NOTIFICATION = "DLBackNotification";
		public static string DOWNLOAD_PAGE_TITLE = "DLPageTitle";

		public static string DL_DELETE_ALL_TITLE = "DLDeleteAllTitle";
		public static string DL_DELETE_ALL_MESSAGE = "DLDeleteAllMessage";
		public static string DL_DELETE_ALL_NEGATIVE_ACTION = "DLDeleteAllNegativeAction";
		public static string DL_DELETE_ALL_POSITIVE_ACTION = "DLDeleteAllPositiveAction";
		/// <summary>
		/// The footer field sits apart from the other DOWNLOAD_DATA_SETTINGS values; it is a
		/// separate fixed identifier, not one of the two that DOWNLOAD_DATA_SETTINGS_ITEM_TEXT
		/// returns.
		/// </summary>
		public static string DOWNLOAD_DATA_SETTINGS_FOOTER = "DLDataSettingsFooter";  
		public static string DOWNLOAD_DRM_ERROR_ACQUIRING_LICENSE = "DownloadDRMErrorAcquiringLicense";    

		public static string TIMER_TIMES_UP_TITLE = "TMRTimesUpTitle";
		public static string TIMER_TIMES_UP_UNLOCK_TEXT = "TMRTimesUpUnlockText";
		public static string NO_CONTENT_TITLE_FILTERED = "NoContentTitleFiltered";
		public static string NO_CONTENT_DESCRIPTION_FILTERED = "NoContentDescriptionFiltered";
		public static string NO_CONTENT_TITLE = "NoContentTitle";
		public static string NO_CONTENT_DESCRIPTION = "NoContentDescription";
		/// <summary>
		/// These three fixed values are returned by AGE_PREFERENCE_SECONDARY_TEXT, so changing one
		/// changes that method's result for its category.
		/// </summary>
		public static string AGE_PREFERENCE_ALL_KIDS_TEXT = "AGEPRFAllKidsText";
		public static string AGE_PREFERENCE_JUNIOR_TEXT = "AGEPRFJuniorText";
		public static string AGE_PREFERENCE_BIG_KIDS_TEXT = "AGEPRFBigKidsText";
		public static string AGE_PREFERENCE_START_BUTTON_TITLE = "AGEPRFStartButton";
		public static string TIMER_EXTRA_TIME = "TMRXTRATime";
		public static string RATE_APP_DO_YOU_LIKE = "RATEAPPDoYouLike";
		public static string RATE_APP_LIKE_TITLE = "RATEAPPLikeTitle";
		public static string RATE_APP_LIKE_MESSAGE = "RATEAPPLikeMessage";
		public static string RATE_APP_LIKE_BUTTON_TITLE = "RATEAPPLikeButton";
		public static string RATE_APP_IOS_STORE_URL = "RATEAPPIOSStoreUrl";
		public static string RATE_APP_ANDROID_STORE_URL = "RATEAPPAndroidStoreUrl";
		public static string PLAYER_NO_ACTIVITY_TITLE = "PLAYERNOActivityTitle";
		public static string PLAYER_NO_ACTIVITY_TEXT = "PLAYERNOActivityText";
		public static string PLAYER_NO_ACTIVITY_CONFIRM_BUTTON_TEXT = "PLAYERNOActivityButtonText";
		public static string PLAYER_NEED_LOGIN_CONFIRM_BUTTON_TEXT = "PLAYERNeedLoginButtonText";
		public static string PLAYER_NEED_LOGIN_TEXT = "PLAYERNeedLoginText"; 

		/// <summary>
		/// The accessibility values all start with "ACCCESIBILITY", spelled exactly as stored. The
		/// three methods below return these fields, not new strings, so editing a field here
		/// changes their results too.
		/// </summary>
		public static string ACCESSIBILITY_LOCK_ICON_GENERIC_TEXT = "ACCCESIBILITYLockGenericText";

		public static string ACCESSIBILITY_LOCK_ICON_TV_EPISODE_TEXT = "ACCCESIBILITYLockTVEpisodeText";
		public static string ACCESSIBILITY_PLAY_TV_EPISODE_TEXT = "ACCCESIBILITYPlayTVEpisodeText";
		public static string ACCESSIBILITY_PLAY_GENERIC_TEXT = "ACCCESIBILITYPlayGenericText";
		public static string ACCESSIBILITY_SELECTION_GENERIC_TEXT = "ACCCESIBILITYSelectionGenericText";
		public static string ACCESSIBILITY_SELECTION_TV_EPISODE_TEXT = "ACCCESIBILITYSelectionTVEpisodeText";

		/// <summary>
		/// Only `TV_EPISODE` picks the episode identifier; every other `ContentItemType`, including
		/// undefined values, gets the generic one. The play and lock methods below use the same
		/// two-way split, so a new item type that needs its own text must be added to all three.
		/// </summary>
		public static string ACCESSIBILITY_SELECTION_ACTION(ContentItemType type) {
			if (type == ContentItemType.TV_EPISODE) {
				return ACCESSIBILITY_SELECTION_TV_EPISODE_TEXT;
			} 
			return ACCESSIBILITY_SELECTION_GENERIC_TEXT;
		}
		/// <summary>
		/// This uses the same rule as ACCESSIBILITY_SELECTION_ACTION, choosing between the play
		/// episode and play generic fields.
		/// </summary>
		public static string ACCESSIBILITY_PLAY_ACTION(ContentItemType type) {
			if (type == ContentItemType.TV_EPISODE) {
				return ACCESSIBILITY_PLAY_TV_EPISODE_TEXT;
			}
			return ACCESSIBILITY_PLAY_GENERIC_TEXT;
		}
		/// <summary>
		/// This uses the same rule again, with the lock icon fields. It is the only one of the
		/// three whose field names say "ICON".
		/// </summary>
		public static string ACCESSIBILITY_LOCK_ITEM(ContentItemType type) {
			if (type == ContentItemType.TV_EPISODE) {
				return ACCESSIBILITY_LOCK_ICON_TV_EPISODE_TEXT;
			} 
			return ACCESSIBILITY_LOCK_ICON_GENERIC_TEXT;
		}

		public static string DOWNLOAD_PLAYBACK_GUARD_TITLE = "DownloadPlaybackGuardTitle";
		public static string DOWNLOAD_PLAYBACK_GUARD_MESSAGE = "DownloadPlaybackGuardMessage";

		public static string DOWNLOAD_EXPIRE_HEADER_NO_TIME_LEFT = "DownloadExpireHeaderNoTimeLeft";
		public static string DOWNLOAD_EXPIRE_HEADER_EXPIRED = "DownloadExpireHeaderExpired";

		/// <summary>
		/// The error code is appended after an underscore without change. For example, "42" gives
		/// "DownloadTileError_42", and a null code gives "DownloadTileError_" because null joins as
		/// empty.
		/// </summary>
		public static string DOWNLOAD_TILE_ERROR_MESSAGE(string errorCode) {
			return "DownloadTileError_"+ errorCode;
		}

		/// <summary>
		/// This appends the `DownloadState` member name from `ToString()`. A value outside the
		/// defined members appends its number instead, so the result is still a string, just one
		/// that no fixed identifier matches.
		/// </summary>
		public static string DOWNLOAD_TILE_STATE_MESSAGE(DownloadState state) {
			return "DownloadTileState_" + state.ToString ();
		}

		public static string MARKETING_LOGIN_BUTTON_TEXT = "MRKTLoginButtonText"; 

		/// <summary>
		/// The category name always comes first. With onboarding, "_OB" goes on the end: `JUNIOR`
		/// with true gives "AGEPRFDisplayText_JUNIOR_OB", and with false gives
		/// "AGEPRFDisplayText_JUNIOR".
		/// </summary>
		public static string AGE_PREFERENCE_OPTION_DISPLAY_TEXT(AgePreferenceCategory category, bool onboarding) {
			if(onboarding) {
				return "AGEPRFDisplayText_" + category.ToString() + "_OB";
			}else{
				return "AGEPRFDisplayText_" + category.ToString()  ;
			}
		}

		/// <summary>
		/// `JUNIOR` and `BIG_KID` map to their own fields. `ALL` shares a label with `default`, so
		/// `ALL`, any other member and any undefined value all return the all-kids field. Unlike
		/// the display-text method, this one ignores onboarding.
		/// </summary>
		public static string AGE_PREFERENCE_SECONDARY_TEXT(AgePreferenceCategory category) {
			switch (category) {
				case AgePreferenceCategory.JUNIOR:
					return AGE_PREFERENCE_JUNIOR_TEXT;
				case AgePreferenceCategory.BIG_KID:
					return AGE_PREFERENCE_BIG_KIDS_TEXT;
				case AgePreferenceCategory.ALL:
				default:
					return AGE_PREFERENCE_ALL_KIDS_TEXT;
			}
		}

		/// <summary>
		/// From here on the values are again fixed identifiers with no builder methods, so each one
		/// is used exactly as written.
		/// </summary>
		public static string CHROMECAST_INTRODUCTORY_TEXT = "CCIntroText";

		public static string PLAYER_LIVE_CASTING_NOW_TEXT = "PLAYERLiveCastingNowText";
		public static string PLAYER_LIVE_TAP_TO_START_CASTING = "PLAYERLiveTapToStartCastingText";

		public static string TV_SCAN_PROGRESS_TITLE = "TVScanProgressTitle";
		public static string TV_SCAN_PROGRESS_MESSAGE = "TVScanProgressMessage";
		public static string TV_SCAN_START_PROMPT_TITLE = "TVScanStartTitle";
		public static string TV_SCAN_START_PROMPT_MESSAGE = "TVScanStartMessage";
		public static string TV_SCAN_SUCCESS_PROMPT_TITLE = "TVScanSuccessTitle";
		public static string TV_SCAN_SUCCESS_PROMPT_MESSAGE = "TVScanSuccessMessage";
		public static string TV_SCAN_FAILURE_PROMPT_TITLE = "TVScanFailureTitle";
		public static string TV_SCAN_FAILURE_PROMPT_MESSAGE = "TVScanFailureMessage";

		/// <summary>
		/// The settings message value says "SettingsScanMessage" while the field name says only
		/// "SETTINGS_MESSAGE", so go by the value when looking for the matching string.
		/// </summary>
		public static string TV_SCAN_SETTINGS_MESSAGE = "TVScanSettingsScanMessage";
		public static string TV_SCAN_SETTINGS_SCAN_ACTION_TITLE = "TVScanSettingsScanActionTitle";
		public static string TV_SCAN_POSTCODE_TITLE = "TVScanPostcodeTitle";
		public static string TV_SCAN_POSTCODE_MESSAGE = "TVScanPostcodeMessage";
		public static string TV_SCAN_POSTCODE_PROMPT = "TVScanPostcodePrompt";
		public static string TV_SCAN_POSTCODE_ERROR = "TVScanPostcodeError";


		/// <summary>
		/// These values shorten "Channels" to "Ch" in some places and not others, and the field
		/// names do not follow that pattern. Each value has to be copied exactly as stored.
		/// </summary>
		public static string TV_SCAN_SETTINGS_MANAGE_CHANNELS_MESSAGE = "TVScanSettingsManageChMessage";
		public static string TV_SCAN_SETTINGS_MANAGE_CHANNELS_ACTION_TITLE = "TVScanSettingsManageChActionTitle";
		public static string TV_SCAN_MANAGE_CHANNELS_TITLE = "TVScanManageChannelsTitle";
		public static string TV_SCAN_MANAGE_CHANNELS_POSTCODE = "TVScanManageChannelsPostcode";
		public static string TV_SCAN_START_POSITIVE_PROMPT_TITLE = "TVScanStartPositiveTitle";
		public static string TV_SCAN_RESTART_POSITIVE_PROMPT_TITLE = "TVScanRestartPositiveTitle";
		public static string TV_SCAN_START_NEGATIVE_PROMPT_TITLE = "TVScanStartNegativeTitle";
		public static string TV_SCAN_RESTART_NEGATIVE_PROMPT_TITLE = "TVScanRestartNegativeTitle";

		public static string SYSTEM_SETTINGS_MESSAGE = "SystemSettingsMessage";
		public static string SYSTEM_SETTINGS_COMMAND_TITLE = "SystemSettingsCommandTitle";

		public static string SETTINGS_HELP_ABOUT = "HELPAboutText";

		public static string SETTINGS_PIN_CHANGE_MESSAGE = "SettingsPinChangeMessage";
		public static string SETTINGS_PIN_CHANGE_COMMAND_TITLE = "SettingsPinChangeCommandTitle";

		public static string SYNOPSIS_NON_LIVE_MESSAGE = "SYNNonLiveMessage";
		public static string SYNOPSIS_BACK_COMMAND_TITLE = "SYNBackCommandTitle";
		public static string SYNOPSIS_WATCH_CHANNEL_COMMAND_TITLE = "SYNWatchChCommandTitle";
		public static string SYNOPSIS_WATCHLIST_BUTTON_TEXT = "SYNWatchlistButtonText";
		public static string SYNOPSIS_INFO_BUTTON_TEXT = "SYNInfoButtonText";
		public static string SYNOPSIS_ALTERNATE_SHOW_BUTTON_TEXT = "SYNAlternateShowButtonText";

		public static string CLOSED_CAPTIONS_SETTINGS_MESSAGE = "ClosedCaptionsSettingsMessage";
		public static string CLOSED_CAPTIONS_SETTINGS_COMMAND_TITLE = "ClosedCaptionsSettingsCommandTitle";

		/// <summary>
		/// The breadcrumb values are plain mixed-case words without an upper-case group prefix.
		/// "CollectionsHistoryTitleDelimiter" is the identifier of the delimiter text, not the
		/// delimiter itself.
		/// </summary>
		public static string HOME_BREADCRUMB = "HomeBreadcrumb";
		public static string ANYTIME_BREADCRUMB = "AnytimeBreadcrumb";
		public static string KIDS_BREADCRUMB = "KidsBreadcrumb";
		public static string COLLECTIONS_BREADCRUMB_TITLE = "CollectionsBreadcrumbTitle";
		public static string COLLECTIONS_HISTORY_TITLE_DELIMITER = "CollectionsHistoryTitleDelimiter";

		public static string APPS_GRID_TITLE = "AppGridTitle";

	}
}
