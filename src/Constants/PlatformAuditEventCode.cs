/*
 * Numbers the reportable audit events, giving each kind an explicit integer so its code stays
 * fixed whatever order the members appear in.
 */
namespace QUASAREN.Platform.Constants
{
	/// <summary>
	/// These are the different reportable events that will be viewable in AuditTrackingDetails
	/// </summary>
	public enum PlatformAuditEventCode
	{
		/// <summary>
		/// Codes run without gaps from 1 to 72, and no member is zero, so a default-initialized
		/// value matches no event.
		/// </summary>
		SessionStart = 1, // session_start

		SessionEnd = 2, // session_end

		SessionRefused = 3, //session_refused  

		SessionTimedOut = 4, //session_timed_out  

		/// <summary>
		/// Update, create and delete each come as a pair, with the failed code one above its
		/// success code, for example 5 and 6 for update.
		/// </summary>
		ObjectUpdate = 5, //obj_update  

		ObjectUpdateFailed = 6, //obj_update_failed  

		ObjectCreate = 7, //obj_create  

		ObjectCreateFailed = 8, //obj_create_failed  

		ObjectDelete = 9, //obj_delete  

		ObjectDeleteFailed = 10, //obj_delete_failed  

		ObjectGrant = 11, //obj_grant  

		ObjectRevoke = 12, //obj_revoke    

		PasswordChanged = 13, // passwd_changed

		ScheduledEventLaunched = 14, //sched_event_launched  

		ThreadStarted = 15, //thread_start  

		ThreadCompleted = 16, //thread_complete  

		/// <summary>
		/// Upload started and completed are 17 and 18, while the matching failure code is 32 and
		/// not next to them.
		/// </summary>
		DataCollectionUploadStarted = 17, //m_DataCollectionUploadStarted

		DataCollectionUploadCompleted = 18, //m_DataCollectionUploadCompleted

		FileStoreFileDelete = 19, //FileStoreFileDelete

		FileStoreFileDeleteWithInfo = 20, //FileStoreFileDeleteWithInfo

		FileStoreFileFailedDelete = 21, //FileStoreFileFailedDelete

		FileStorePathPurgeResult = 22, //FileStorePathPurgeResult

		FileStorePathPurgeInterrupted = 23, //FileStorePathPurgeInterrupted

		UploadFileChunkFileCreated = 24, //UploadFileChunkFileCreated

		UploadFileChunkBlockWritten = 25, //UploadFileChunkBlockWritten

		UploadFileChunkError = 26, //UploadFileChunkError

		PostDictationBegins = 27, //PostDictationBegins

		PostDictationSuccess = 28, //PostDictationSuccess

		PostDictationFailure = 29, //PostDictationFailure

		FileStoreMoveFileSuccess = 30, //File moved successfully

		FileStoreMoveFileFailure = 31, //Failed to move file

		DataCollectionUploadFailure = 32, //m_DataCollectionUploadFailure

		NMCRequestResetDNSProfileToLastKnownGood = 33,

		SUSProfileStatusMessage = 34, //SUSTaskProfileStatusMessage

		SUSTaskResultUpdated = 35, //SUSTaskResultUpdated

		UserAdapted = 36,

		SUSTaskFailure = 37,

		/// <summary>
		/// Each dictation step has consecutive begins, success and failure codes, such as 38 to 40
		/// here and 27 to 29 above.
		/// </summary>
		PreNotifyDictationBegins = 38,

		PreNotifyDictationSuccess = 39,

		PreNotifyDictationFailure = 40,

		CompletePreNotifyBegins = 41,

		CompletePreNotifySuccess = 42,

		CompletePreNotifyFailure = 43,

		ValidateUserOEMSuccess = 44,

		ValidateUserOEMFailure = 45,

		ExternalSignoffUser = 46,

		SysAdminPasswordReset = 47,

		DatabaseBackupEventDisabled = 48,  // backupdatabaseeventenabled is now false

		EXVEXTLogonFailure = 49,

		EXVLogonFailure = 50,

		eScriptionLogonFailure = 51,

		ValidateUserFailure = 52,

		ProvisionUserFailure = 53,

		FileDropAccessError = 54,

		DictationExistsInFileDrop = 55,

		CannotConfimDictationExistsInFileDrop = 56,

		OrganizationAccessManagerDisabledAccount = 57,

		ObjectEnabled = 58,

		ObjectDisabled = 59,

		TrendExecuted = 60,

		UserEnrolledInGroup = 61,

		UserUnenrolledFromGroup = 62,

		NMCRequestUpgradeProfileGood = 63,

		NoFileDropSetup = 64,

		DatabasePerformanceCounters = 65,

		SpeechManagementAPICreateOrganizationNMC = 66,

		SpeechManagementAPICreateOrganizationOther = 67,

		/// <summary>
		/// The authentication and session-closing codes from 68 to 72 are separate from the earlier
		/// session codes 1 to 4.
		/// </summary>
		AuthenticationSuccess = 68,

		AuthenticationFailure = 69,

		SessionClosedByUser = 70,

		SessionExpired = 71,

		/// <summary>
		/// A new event takes the next free number, 73, because changing an existing value would
		/// change what that integer means.
		/// </summary>
		SessionForceClosedByAdmin = 72
	}
}
