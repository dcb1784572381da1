/*
 * Declares the REST contract for diagnostics: client and server logs, audit events, client version
 * reports, license usage, node listing, verbose logging, SMTP testing and organization migration.
 * The list queries page with skip and take, which are bound from the query string as integers.
 * Their time bounds are DateTime values parsed from query text. Several switches, such as
 * windowHours, mostRecentOnly and enableVerbose, are typed as strings, so the contract itself
 * leaves their meaning to whatever implements it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform
{
	[ServiceContract]
    public interface IDiagnostics
    {

		#region ClientLogs

		/// <summary>
		/// clientLog is the only parameter absent from the template, so the whole POST body is
		/// deserialized into it.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "ClientLogs")]
		[Description("Saves the client log referred to with the passed xferGuid to the QUASAREN database.")]
		Guid PostClientLog(ClientLogPost clientLog);

		/// <summary>
		/// A DateTime that the query string converter cannot parse fails the request before the
		/// method runs. skip and take page the matches: for example, skip=50&amp;take=25 asks for
		/// the third page of 25.
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "ClientLogs?userLogin={userLogin}&organizationUID={organizationUID}&timeBegin={timeBegin}&timeEnd={timeEnd}&productGuid={productGuid}&skip={skip}&take={take}")]
		[Description(
		"Gets a collection of client logs that match the specified criteria.\nParammeter x = hdkjhdfks\nSome other param\nreturn vaslue help")]

		List<ClientLogInfo> GetClientLogs(string userLogin,
			string organizationUID, DateTime timeBegin, DateTime timeEnd, 
			string productGuid, int skip, int take);

		/// <summary>
		/// logGuid is a path segment, so it arrives as a string even though the post methods return
		/// a Guid, and callers send its text form.
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "ClientLogs/{logGuid}")]
		[Description("Returns data about the log to be downloaded.  The included xferGuid can be used to get the actual file using the TransferSvc.")]
		FileDownloadInfo RequestClientLogDownload(string logGuid);

		#endregion ClientLogs

		#region ServerLogs

		/// <summary>
		/// Same body binding as PostClientLog, but the body is a ServerLogPost.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "ServerLogs")]
		[Description("Saves the server log referred to with the passed xferGuid to the QUASAREN database.")]
		Guid PostServerLog(ServerLogPost serverLog);

		/// <summary>
		/// A PUT with no body or parameters, so the call itself is the request, and the reply is a
		/// list of integers rather than one Guid.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "PUT", UriTemplate = "ServerLogs")]
		[Description("Tells the QUASAREN Server to post its current log data to a new server log.")]
		List<int> StoreCurrentServerLog();

		/// <summary>
		/// type and taskId are plain text filters; paging works as in GetClientLogs.
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "ServerLogs?timeBegin={timeBegin}&timeEnd={timeEnd}&productGuid={productGuid}&organizationUID={organizationUID}&type={type}&taskId={taskId}&skip={skip}&take={take}")]
		[Description("Gets a collection of server logs that match the specified criteria.")]
		List<ServerLogInfo> GetServerLogs(DateTime timeBegin, DateTime timeEnd,
			string productGuid, string organizationUID, string type, string taskId, int skip, int take);

		/// <summary>
		/// windowHours is a string, so a value such as 2 arrives as "2"; there are no skip or take
		/// parameters on this variant.
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "ServerLogsByEvent?eventTime={eventTime}&windowHours={windowHours}&productGuid={productGuid}&organizationUID={organizationUID}&type={type}")]
		[Description("Gets a collection of server logs that match the specified criteria.  This flavor uses an absolute event time and a window of uncertainty.")]
		List<ServerLogInfo> GetServerLogsByEventTime(
			DateTime eventTime, string windowHours,
			string productGuid, string organizationUID, string type);

		/// <summary>
		/// Unlike RequestServerLogDownload, the reference log is named in the query string rather
		/// than the path.
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "ServerLogsByGuid?logGuid={logGuid}&productGuid={productGuid}&organizationUID={organizationUID}&type={type}&skip={skip}&take={take}")]
		[Description("Gets a collection of server logs that match the specified criteria.  This flavor is used to get logs newer than the one referenced by the logGuid parameter.")]
		List<ServerLogInfo> GetServerLogsByGuid(
			string logGuid,
			string productGuid, string organizationUID, string type, int skip, int take);


		/// <summary>
		/// Same route shape as RequestClientLogDownload, under ServerLogs.
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "ServerLogs/{logGuid}")]
		[Description("Returns data about the log to be downloaded.  The included xferGuid can be used to get the actual file using the TransferSvc.")]
		FileDownloadInfo RequestServerLogDownload(string logGuid);

		#endregion ServerLogs

		#region Audit

		/// <summary>
		/// eventIds is a single string, so a set of ids has to travel packed into that one query
		/// value.
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "AuditEvents?eventIds={eventIds}&utcBegin={utcBegin}&utcEnd={utcEnd}&organizationUID={organizationUID}&userLogin={userLogin}&skip={skip}&take={take}")]
		[Description("Returns a collection of events that have occurred on the QUASAREN system.")]
		List<AuditEvent> GetAuditEvents(
			string eventIds, DateTime utcBegin, DateTime utcEnd,
			string organizationUID, string userLogin, int skip, int take);

		/// <summary>
		/// Takes only paging parameters, with no filter.
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "AuditFramework?skip={skip}&take={take}")]
		[Description("Returns a collection of audit framework elements.")]
		List<AuditFramework> GetAuditFrameWork(int skip, int take);

		#endregion Audit

		#region ClientVersionInformation

		/// <summary>
		/// The body binds to clientVersionInformationPost; the result is an int rather than a Guid.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "ClientVersionInformation")]
		[Description("Inserts a ClientVersionInformation object")]
		int InsertClientVersionInformation(ClientVersionInformationPost clientVersionInformationPost);

		/// <summary>
		/// Unlike its neighbours, this operation has no Description attribute, so the WCF help page
		/// lists it without text.
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "ClientVersionInformation?startDate={startDate}&endDate={endDate}&organizationUID={organizationUID}&productGuid={productGuid}&login={login}&mostRecentOnly={mostRecentOnly}&skip={skip}&take={take}")]
		IEnumerable<ClientVersionInformationInfo> GetClientVersionInformation(
			DateTime startDate, DateTime endDate, string organizationUID, 
			string productGuid, string login, string mostRecentOnly, int skip, int take);

		/// <summary>
		/// No login parameter is taken; the user comes from the call, as the description states.
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "Devices?productGuid={productGuid}&skip={skip}&take={take}")]
		[Description("Returns a collection of unique devices that have been submitted by the ClientVersionInformation call for the calling user.")]
		List<string> GetDevices(string productGuid, int skip, int take);

		#endregion ClientVersionInformation

		#region License Usage

		/// <summary>
		/// Uses the same LicenseUsage template as IReport.GetLicenseUsage, but adds siteUID and
		/// groupUID filters.
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "LicenseUsage?organizationUID={organizationUID}&licenseTypeGuid={licenseTypeGuid}&siteUID={siteUID}&groupUID={groupUID}&timeBegin={timeBegin}&timeEnd={timeEnd}&skip={skip}&take={take}")]
		[Description("Returns a collection of data that describes current license usage in QUASAREN.")]
		List<LicenseUsage> GetLicenseUsageReport(string organizationUID, string licenseTypeGuid, string siteUID, string groupUID,
			DateTime timeBegin, DateTime timeEnd, int skip, int take);

		#endregion License Usage

		#region QUASAREN Node

		/// <summary>
		/// Takes no parameters.
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "QUASARENNodeInfo")]
		[Description("Returns a collection of data that describes current nodes in QUASAREN.")]
		List<QUASARENNodeInfo> GetQUASARENNodeInfo();

		#endregion QUASAREN Node

		#region Verbose Logging
		/// <summary>
		/// The switch is a path segment, as in PUT VerboseLogging/true, and is typed as a string.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "PUT", UriTemplate = "VerboseLogging/{enableVerbose}")]
		[Description("Used to turn verbose logging on/off for a QUASAREN server (covers all nodes).")]
		void SetVerboseLogging(string enableVerbose);
		#endregion Verbose Logging

		#region SMTP
		/// <summary>
		/// All nine settings travel as query text, including port and the two flags; for example,
		/// port=587 arrives as the string "587".
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "TestSMTPSettings?host={host}&port={port}&enableSSL={enableSSL}&useDefaultCreds={useDefaultCreds}&credUsername={credUsername}&credPassword={credPassword}&defaultFromAccount={defaultFromAccount}&to={to}&from={from}")]
		[Description("Creates and sends a test SMTP mail message using the specified settings.")]
		void TestSMTPSettings(string host, string port, string enableSSL, string useDefaultCreds, string credUsername, string credPassword, string defaultFromAccount, string to, string from);
		#endregion SMTP

		#region MigrateOrganizationData

		/// <summary>
		/// The POST body binds to migrateOrganizationData; the call returns an int.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "MigrateOrganization")]
		[Description("Initialize the Organization Migration Process")]
		int MigrateOrganization(MigrateOrganizationData migrateOrganizationData);

		#endregion MigrateOrganizationData
	}
}
