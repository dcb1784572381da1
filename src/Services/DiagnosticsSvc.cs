/*
 * Keeps this node's own log file and audit trail, and serves uploaded logs, audit events, client
 * versions, node records and a few admin actions. Uploaded files arrive as transfers under
 * TransferSvc.PathOf and are renamed to a new log GUID. That GUID is both the file name and the
 * LogGuid column, so a download finds the file through its row. Queries build a Filter of optional
 * conditions, then append its Where and Page text to the SQL and pass its Params. CheckIn
 * refreshes the static Verbose flag from settings, while SetVerboseLogging saves the flag and sets
 * it on this node at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.ServiceModel;
using Dapper;
using QUASAREN.Platform.Constants;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform.Services
{
    /// <summary>
    /// Client and server logs, audit events, client versions, nodes and the program's own log.
    /// </summary>
    public class DiagnosticsSvc : IDiagnostics
    {
        #region The program's log and audit

        /// <summary>
        /// Shared by Log's appends and StoreCurrentServerLog's copy, so within this process a copy
        /// never catches a half-written line.
        /// </summary>
        private static readonly object LogLock = new object();

        /// <summary>
        /// Whether verbose lines are written: the System-level setting VerboseLogging, which each
        /// node reads when it checks in.
        /// </summary>
        public static bool Verbose { get; set; }

        /// <summary>
        /// Log appends to this file, and StoreCurrentServerLog copies the same path.
        /// </summary>
        public static string LogPath
        {
            get { return Path.Combine(Program.FileFolder, "quasaren.log"); }
        }

        public static void Log(string message, bool verbose = false)
        {
            // Verbose lines are dropped while Verbose is off; lines logged without the verbose
            // flag are always written.
            if (verbose && !Verbose)
                return;
            // Each line starts with the UTC time in round-trip ("o") format, which ends in Z
            // because UtcNow is UTC.
            lock (LogLock)
                File.AppendAllText(LogPath, DateTime.UtcNow.ToString("o") + " " + message + Environment.NewLine);
        }

        /// <summary>
        /// Records an event for the caller, if any; its arguments fill the event's format string.
        /// </summary>
        public static void Audit(PlatformAuditEventCode code, params object[] arguments)
        {
            // Outside a WCF call there is no operation context, so the event is stored with no
            // user and no logon instead of reading AuthenticationSvc.Caller.
            Audit(OperationContext.Current == null ? null : AuthenticationSvc.Caller, code, arguments);
        }

        /// <summary>
        /// Records an event of the user (UserUID 0: unknown) that signs in.
        /// </summary>
        public static void Audit(SessionInfo caller, PlatformAuditEventCode code, params object[] arguments)
        {
            // A caller with UserUID 0 gets a null UserUID but keeps its Login, so the logon that
            // was tried is still recorded. Each argument is stored as the text from
            // Convert.ToString; for example, 42 becomes "42".
            Database.Execute("INSERT INTO auditevent (EventId, EventDate, UserUID, Logon, Arguments) VALUES (@Code, @Now, @User, @Logon, @Arguments)",
                new { Code = (int)code, Now = DateTime.UtcNow, User = caller == null || caller.UserUID == 0 ? (int?)null : caller.UserUID, Logon = caller == null ? null : caller.Login,
                    Arguments = arguments.Select(a => Convert.ToString(a)).ToArray() });
        }

        /// <summary>
        /// Registers this node (at start) and checks it in, reading VerboseLogging.
        /// </summary>
        public static void CheckIn(bool started)
        {
            // Upsert keyed on the host name. The first check-in inserts the row; later ones move
            // only DateLastCheckin, plus DateLastStarted when started is true.
            Database.Execute("INSERT INTO node (NodeHostName, DateLastStarted, DateLastCheckin) VALUES (@Host, @Now, @Now) ON CONFLICT (NodeHostName) DO UPDATE SET " +
                (started ? "DateLastStarted = @Now, " : "") + "DateLastCheckin = @Now", new { Host = Dns.GetHostName(), Now = DateTime.UtcNow });
            // Only a case-insensitive "true" turns verbose logging on; any other value turns it
            // off.
            Verbose = "true".Equals(SettingSvc.SystemValue("VerboseLogging"), StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region ClientLogs

        /// <summary>
        /// The transferred file becomes the log, decompressed (GZip) when isCompressed says so.
        /// </summary>
        public Guid PostClientLog(ClientLogPost clientLog)
        {
            // The stored file gets a fresh GUID rather than the transfer GUID, and that fresh GUID
            // becomes the row's LogGuid.
            var log = Guid.NewGuid();
            string transferred = TransferSvc.PathOf(clientLog.xferGuid.ToString());
            if (clientLog.isCompressed)
            {
                // The transfer is deleted only after the decompressed copy is fully written. If
                // decompression throws, the transfer stays and no row is inserted.
                using (var input = new GZipStream(File.OpenRead(transferred), CompressionMode.Decompress))
                using (var output = File.Create(TransferSvc.PathOf(log.ToString())))
                    input.CopyTo(output);
                File.Delete(transferred);
            }
            else
                File.Move(transferred, TransferSvc.PathOf(log.ToString()));
            // UserUID comes from the authenticated caller, not from the post, so the uploader
            // always owns the log.
            Database.Execute("INSERT INTO clientlog (LogGuid, UserUID, ProductGuid, DeviceName, Filename, UploadDateTime) VALUES (@Log, @UserUID, @productGuid, @deviceName, @filename, @Now)",
                new { Log = log, AuthenticationSvc.Caller.UserUID, clientLog.productGuid, clientLog.deviceName, clientLog.filename, Now = DateTime.UtcNow });
            return log;
        }

        public List<ClientLogInfo> GetClientLogs(string userLogin, string organizationUID, DateTime timeBegin, DateTime timeEnd, string productGuid, int skip, int take)
        {
            // Logins are compared case-insensitively. The organization and product strings are
            // read through the Optional helpers before becoming parameters.
            var filter = new Filter().Window("c.UploadDateTime", timeBegin, timeEnd)
                .Add("lower(u.Login) = lower(@Login)", "Login", userLogin)
                .Add("u.OrganizationUID = @Organization", "Organization", Database.OptionalUID(organizationUID, "organizationUID"))
                .Add("c.ProductGuid = @Product", "Product", Database.OptionalGuid(productGuid, "productGuid"));
            // The user join is inner, so a log whose user row is gone is left out. The product
            // join is left, so an unknown product gives a null ProductName. concat_ws joins first
            // and last name with one space and skips a null part.
            return Database.Query<ClientLogInfo>("SELECT c.*, u.Login AS UserLogin, concat_ws(' ', u.FirstName, u.LastName) AS UserName, p.Name AS ProductName " +
                "FROM clientlog c JOIN users u ON u.UID = c.UserUID LEFT JOIN product p ON p.Guid = c.ProductGuid" + filter.Where +
                " ORDER BY c.UploadDateTime" + filter.Page(skip, take), filter.Params);
        }

        public FileDownloadInfo RequestClientLogDownload(string logGuid)
        {
            return Download("clientlog", logGuid);
        }

        /// <summary>
        /// The GUID is looked up in the given table before the file is read, so a GUID that names
        /// no log of that kind fails without touching disk. Callers pass clientlog or serverlog.
        /// </summary>
        private static FileDownloadInfo Download(string table, string logGuid)
        {
            var log = Database.Single<Guid>("SELECT LogGuid FROM " + table + " WHERE LogGuid = @Log", new { Log = Database.Guid(logGuid, "logGuid") }, "Log " + logGuid);
            // FileSize is the stored file's length, read from disk when the download is requested.
            return new FileDownloadInfo { TransferGuid = log, FileSize = (int)new FileInfo(TransferSvc.PathOf(log.ToString())).Length };
        }

        #endregion

        #region ServerLogs

        public Guid PostServerLog(ServerLogPost serverLog)
        {
            var log = Guid.NewGuid();
            // Server logs are kept exactly as sent; unlike client logs, they have no decompression
            // step.
            File.Move(TransferSvc.PathOf(serverLog.xferGuid.ToString()), TransferSvc.PathOf(log.ToString()));
            StoreServerLog(log, serverLog.productGuid, serverLog.DeviceName, serverLog.OriginalFilename, serverLog.DateLogStart, serverLog.DateLogEnd, serverLog.type, serverLog.taskid);
            return log;
        }

        /// <summary>
        /// Answers the key that Database.Insert returns for the new row. OrganizationUID comes from
        /// the caller, so this needs an authenticated call.
        /// </summary>
        private static int StoreServerLog(Guid log, Guid? product, string device, string filename, DateTime start, DateTime end, int? type, int? task)
        {
            return Database.Insert("serverlog", new Dictionary<string, object>
            {
                { "LogGuid", log }, { "ProductGuid", product }, { "OrganizationUID", AuthenticationSvc.Caller.OrganizationUID }, { "DeviceName", device },
                { "OriginalFilename", filename }, { "DateLogStart", start }, { "DateLogEnd", end }, { "Type", type }, { "TaskID", task }
            });
        }

        /// <summary>
        /// This node's own log, as it is now, becomes a new server log; answers its UID.
        /// </summary>
        public List<int> StoreCurrentServerLog()
        {
            var log = Guid.NewGuid();
            // The copy is taken under LogLock so no line is cut mid-write. The log file itself
            // stays in place and keeps growing.
            lock (LogLock)
                File.Copy(LogPath, TransferSvc.PathOf(log.ToString()));
            // The log spans from this process's start to now and has no product, type or task. The
            // list always holds exactly one UID.
            return new List<int> { StoreServerLog(log, null, Dns.GetHostName(), Path.GetFileName(LogPath), Program.StartTime, DateTime.UtcNow, null, null) };
        }

        public List<ServerLogInfo> GetServerLogs(DateTime timeBegin, DateTime timeEnd, string productGuid, string organizationUID, string type, string taskId, int skip, int take)
        {
            // taskId and type are read as UIDs, the same way as organizationUID.
            var filter = ServerLogFilter(new Filter()
                .Window("DateLogStart", "DateLogEnd", timeBegin, timeEnd)
                .Add("TaskID = @Task", "Task", Database.OptionalUID(taskId, "taskId")), productGuid, organizationUID, type);
            return ServerLogs(filter, skip, take);
        }

        /// <summary>
        /// The logs that cover any of the windowHours before or after eventTime.
        /// </summary>
        public List<ServerLogInfo> GetServerLogsByEventTime(DateTime eventTime, string windowHours, string productGuid, string organizationUID, string type)
        {
            double hours;
            // The value is parsed with the invariant culture, so "1.5" means ninety minutes
            // whatever the server's locale. Text that does not parse raises an InvalidParameter
            // error.
            if (!double.TryParse(windowHours, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out hours))
                throw QUASARENErrorHandler.Fault(ExceptionErrorCode.InvalidParameter, "windowHours must be a number: " + windowHours);
            // For example, eventTime 12:00 with windowHours 2 searches 10:00 to 14:00, with skip
            // and take of 0 passed on to Page.
            return GetServerLogs(eventTime.AddHours(-hours), eventTime.AddHours(hours), productGuid, organizationUID, type, null, 0, 0);
        }

        public List<ServerLogInfo> GetServerLogsByGuid(string logGuid, string productGuid, string organizationUID, string type, int skip, int take)
        {
            // Answers the logs stored after the given one. The subquery yields that log's UID, and
            // only larger UIDs pass. An unknown GUID makes the subquery NULL, so no row matches
            // and the list is empty.
            return ServerLogs(ServerLogFilter(new Filter().Add("s.UID > (SELECT UID FROM serverlog WHERE LogGuid = @Log)", "Log", Database.Guid(logGuid, "logGuid")),
                productGuid, organizationUID, type), skip, take);
        }

        /// <summary>
        /// Conditions shared by the window query and the by-GUID query; type is read as a UID.
        /// </summary>
        private static Filter ServerLogFilter(Filter filter, string productGuid, string organizationUID, string type)
        {
            return filter.Add("ProductGuid = @Product", "Product", Database.OptionalGuid(productGuid, "productGuid"))
                .Add("OrganizationUID = @Organization", "Organization", Database.OptionalUID(organizationUID, "organizationUID"))
                .Add("Type = @Type", "Type", Database.OptionalUID(type, "type"));
        }

        private static List<ServerLogInfo> ServerLogs(Filter filter, int skip, int take)
        {
            // UID order is what lets GetServerLogsByGuid use "UID greater than" as a cursor.
            return Database.Query<ServerLogInfo>("SELECT s.*, p.Name AS ProductName FROM serverlog s LEFT JOIN product p ON p.Guid = s.ProductGuid" +
                filter.Where + " ORDER BY s.UID" + filter.Page(skip, take), filter.Params);
        }

        public FileDownloadInfo RequestServerLogDownload(string logGuid)
        {
            return Download("serverlog", logGuid);
        }

        #endregion

        #region Audit

        public List<AuditEvent> GetAuditEvents(string eventIds, DateTime utcBegin, DateTime utcEnd, string organizationUID, string userLogin, int skip, int take)
        {
            // eventIds is a comma list such as "3, 7": each part is trimmed and read by
            // Database.UID, giving {3, 7} for = ANY. A null or empty list passes null for Ids. The
            // login is matched against the Logon stored with the event.
            var filter = new Filter().Window("a.EventDate", utcBegin, utcEnd)
                .Add("a.EventId = ANY(@Ids)", "Ids", string.IsNullOrEmpty(eventIds) ? null : eventIds.Split(',').Select(id => Database.UID(id.Trim(), "eventIds")).ToArray())
                .Add("u.OrganizationUID = @Organization", "Organization", Database.OptionalUID(organizationUID, "organizationUID"))
                .Add("lower(a.Logon) = lower(@Login)", "Login", userLogin);
            // Dapper splits each row at FormatString: the columns before it fill the AuditEvent,
            // and FormatString and Arguments fill an AuditFormat.
            using (var db = Database.Open())
                return db.Query<AuditEvent, AuditFormat, AuditEvent>("SELECT a.UID, a.EventId, a.EventDate, a.Logon, a.Logon AS UserLogin, u.LastName AS UserLastName, " +
                    "u.FirstName AS UserFirstName, o.Name AS UserOrganizationName, f.FormatString, a.Arguments FROM auditevent a LEFT JOIN users u ON u.UID = a.UserUID " +
                    "LEFT JOIN organization o ON o.UID = u.OrganizationUID LEFT JOIN auditframework f ON f.EventId = a.EventId" + filter.Where +
                    " ORDER BY a.UID" + filter.Page(skip, take), (e, f) =>
                    {
                        // When an event has no auditframework row, the arguments joined with
                        // spaces serve as the format. With a FormatString, "{0} signed in" and the
                        // argument "x" give "x signed in".
                        e.FormattedEvent = string.Format(f.FormatString ?? string.Join(" ", f.Arguments), f.Arguments);
                        return e;
                    }, filter.Params, splitOn: "FormatString").ToList();
        }

        /// <summary>
        /// Receives the columns after the split; it is used only inside GetAuditEvents.
        /// </summary>
        private class AuditFormat
        {
            public string FormatString { get; set; }
            public string[] Arguments { get; set; }
        }

        public List<AuditFramework> GetAuditFrameWork(int skip, int take)
        {
            // An empty Filter supplies only the paging text and its parameters.
            var filter = new Filter();
            return Database.Query<AuditFramework>("SELECT * FROM auditframework ORDER BY EventId" + filter.Page(skip, take), filter.Params);
        }

        #endregion

        #region ClientVersionInformation

        public int InsertClientVersionInformation(ClientVersionInformationPost clientVersionInformationPost)
        {
            // The post's values become the columns. UserUID and DateSubmitted are set afterwards,
            // so they replace any values the post carries.
            var values = Database.Values(clientVersionInformationPost);
            values["UserUID"] = AuthenticationSvc.Caller.UserUID;
            values["DateSubmitted"] = DateTime.UtcNow;
            return Database.Insert("clientversion", values);
        }

        /// <summary>
        /// With mostRecentOnly true, only the latest of each user's device and product.
        /// </summary>
        public IEnumerable<ClientVersionInformationInfo> GetClientVersionInformation(DateTime startDate, DateTime endDate, string organizationUID, string productGuid, string login, string mostRecentOnly, int skip, int take)
        {
            var filter = Versions(new Filter().Window("c.DateSubmitted", startDate, endDate), organizationUID, productGuid).Add("lower(u.Login) = lower(@Login)", "Login", login);
            // Only a case-insensitive "true" selects the latest rows.
            bool latest = "true".Equals(mostRecentOnly, StringComparison.OrdinalIgnoreCase);
            // DISTINCT ON keeps the first row of each user, device and product in the inner order,
            // which is the newest DateSubmitted. For example, two submissions of one device and
            // product leave only the later one. The outer query then orders by UID and pages, so
            // paging counts rows after this reduction.
            return Database.Query<ClientVersionInformationInfo>("SELECT * FROM (SELECT " + (latest ? "DISTINCT ON (c.UserUID, c.DeviceName, c.ProductGuid) " : "") +
                "c.*, u.Login, u.OrganizationUID FROM clientversion c JOIN users u ON u.UID = c.UserUID" + filter.Where +
                " ORDER BY c.UserUID, c.DeviceName, c.ProductGuid, c.DateSubmitted DESC) v ORDER BY v.UID" + filter.Page(skip, take), filter.Params);
        }

        /// <summary>
        /// The conditions expect the clientversion alias c and the users alias u.
        /// </summary>
        internal static Filter Versions(Filter filter, string organizationUID, string productGuid)
        {
            return filter.Add("u.OrganizationUID = @Organization", "Organization", Database.OptionalUID(organizationUID, "organizationUID"))
                .Add("c.ProductGuid = @Product", "Product", Database.OptionalGuid(productGuid, "productGuid"));
        }

        public List<string> GetDevices(string productGuid, int skip, int take)
        {
            // Limited to the caller's own rows; DISTINCT lists each device name once.
            var filter = new Filter().Add("c.UserUID = @Me", "Me", AuthenticationSvc.Caller.UserUID).Add("c.ProductGuid = @Product", "Product", Database.OptionalGuid(productGuid, "productGuid"));
            return Database.Query<string>("SELECT DISTINCT c.DeviceName FROM clientversion c" + filter.Where + " ORDER BY c.DeviceName" + filter.Page(skip, take), filter.Params);
        }

        #endregion

        public List<LicenseUsage> GetLicenseUsageReport(string organizationUID, string licenseTypeGuid, string siteUID, string groupUID, DateTime timeBegin, DateTime timeEnd, int skip, int take)
        {
            // Adds the site condition and the group condition (through groupenrollment), and
            // leaves the organization, licence type, time window and paging to ReportSvc.Usage.
            return ReportSvc.Usage(new Filter()
                .Add("u.SiteUID = @Site", "Site", Database.OptionalUID(siteUID, "siteUID"))
                .Add("u.UID IN (SELECT UserUID FROM groupenrollment WHERE GroupUID = @Group)", "Group", Database.OptionalUID(groupUID, "groupUID")),
                organizationUID, licenseTypeGuid, timeBegin, timeEnd, skip, take);
        }

        /// <summary>
        /// The nodes; Uptime is the seconds since the node last started.
        /// </summary>
        public List<QUASARENNodeInfo> GetQUASARENNodeInfo()
        {
            // Uptime is the current UTC time minus DateLastStarted, in seconds as float8. This
            // matches CheckIn, which writes DateTime.UtcNow.
            return Database.Query<QUASARENNodeInfo>("SELECT UID AS QUASARENNodeUID, NodeHostName, DateLastStarted, DateLastCheckin, " +
                "extract(epoch FROM (now() AT TIME ZONE 'utc') - DateLastStarted)::float8 AS Uptime FROM node ORDER BY UID");
        }

        public void SetVerboseLogging(string enableVerbose)
        {
            // "true" in any case and "1" turn it on; anything else, null included, turns it off.
            // It is saved as lowercase "true" or "false", a form CheckIn reads.
            bool verbose = "true".Equals(enableVerbose, StringComparison.OrdinalIgnoreCase) || enableVerbose == "1";
            new SettingSvc().SaveSetting("VerboseLogging", verbose.ToString().ToLowerInvariant(), "System", null);
            // Set directly so this node changes at once; other nodes take the saved value at their
            // next CheckIn.
            Verbose = verbose;
        }

        /// <summary>
        /// A test mail sent with the given settings rather than the stored ones; one that could
        /// not be sent answers 400 with the SMTP error.
        /// </summary>
        public void TestSMTPSettings(string host, string port, string enableSSL, string useDefaultCreds, string credUsername, string credPassword, string defaultFromAccount, string to, string from)
        {
            // SSL is on only for "true", while default credentials stay on unless useDefaultCreds
            // is "false", so a null value keeps them on. A non-empty from replaces
            // defaultFromAccount.
            var smtp = new PlatformSettings
            {
                SMTPHost = host, SMTPPort = port, SMTPEnableSSL = "true".Equals(enableSSL, StringComparison.OrdinalIgnoreCase),
                SMTPUseDefaultCredentials = !"false".Equals(useDefaultCreds, StringComparison.OrdinalIgnoreCase),
                SMTPUsername = credUsername, SMTPPassword = credPassword, SMTPDefaultFromAccount = string.IsNullOrEmpty(from) ? defaultFromAccount : from
            };
            try
            {
                MessagingSvc.Mail(new[] { to }, "QUASAREN SMTP test", "This mail tests the SMTP settings of QUASAREN.", false, smtp, true);
            }
            catch (System.Net.Mail.SmtpException e)
            {
                // Only SMTP errors become the InvalidParameter error; other exceptions pass
                // through unchanged.
                throw QUASARENErrorHandler.Fault(ExceptionErrorCode.InvalidParameter, e.Message);
            }
        }

        /// <summary>
        /// Moves the source organization's sites (numbered after the target's), users, groups,
        /// domains, tokens, licences and auto-provisioning into the target, and disables the
        /// source; answers how many users moved.
        /// </summary>
        public int MigrateOrganization(MigrateOrganizationData migrateOrganizationData)
        {
            var users = new UserManagementSvc();
            // Both organizations are fetched, and the results dropped, before any change, so a
            // failing lookup leaves everything as it was.
            users.GetOrganization(migrateOrganizationData.SourceOrganizationUID.ToString());
            users.GetOrganization(migrateOrganizationData.TargetOrganizationUID.ToString());
            using (var db = Database.Open())
            using (var transaction = db.BeginTransaction())
            {
                var move = new { Source = migrateOrganizationData.SourceOrganizationUID, Target = migrateOrganizationData.TargetOrganizationUID };
                // Source site numbers are shifted past the target's highest. For example, target
                // sites 1–3 and source sites 1–2 end as 1–5. With no target sites the offset is 0.
                db.Execute("UPDATE site SET OrganizationUID = @Target, SiteID = SiteID + (SELECT COALESCE(MAX(SiteID), 0) FROM site WHERE OrganizationUID = @Target) " +
                    "WHERE OrganizationUID = @Source", move, transaction);
                // This row count is the method's answer.
                int moved = db.Execute("UPDATE users SET OrganizationUID = @Target WHERE OrganizationUID = @Source", move, transaction);
                // Each listed table gets the same move, inside the one transaction.
                foreach (var table in new[] { "groups", "domain", "authenticationtoken", "license", "autoprovisioning" })
                    db.Execute("UPDATE " + table + " SET OrganizationUID = @Target WHERE OrganizationUID = @Source", move, transaction);
                // The source is disabled and stamped, not deleted.
                db.Execute("UPDATE organization SET Disabled = true, DateDisabled = @Now WHERE UID = @Source",
                    new { move.Source, Now = DateTime.UtcNow }, transaction);
                // Nothing is saved unless every step succeeds. An exception before Commit leaves
                // the transaction uncommitted, and disposing it rolls it back.
                transaction.Commit();
                return moved;
            }
        }
    }
}
