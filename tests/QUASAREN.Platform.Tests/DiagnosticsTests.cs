/*
 * Drives the diagnostics, transfer, user-management and report services of the server shared by
 * the "Server" collection, through typed channels and, where a status code is the point, through
 * raw Send calls whose Item1 is that code. Files reach the server by uploading base64 chunks under
 * a new transfer guid, which the log post calls then name as xferGuid; downloads come back as
 * base64 chunks too. Each test makes its own device, organization or user name from a new Guid and
 * filters results by it, so rows left by other tests on the shared database don't upset the
 * asserts. A few steps write to the database directly with Sql to reach states the API doesn't
 * offer.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using QUASAREN.Platform.Constants;
using QUASAREN.Platform.Objects;
using QUASAREN.Platform.Services;
using Xunit;

namespace QUASAREN.Platform.Tests
{
    [Collection("Server")]
    public class DiagnosticsTests
    {
        private readonly Server m_server;
        private readonly IUserManagement m_users;
        private readonly IDiagnostics m_diagnostics;
        private readonly ITransfer m_transfer;
        private readonly Guid m_product;

        /// <summary>
        /// xunit builds a new instance for each test, so these channels are opened again for every
        /// test against the same shared server.
        /// </summary>
        public DiagnosticsTests(Server server)
        {
            m_server = server;
            m_users = server.Channel<IUserManagement>("UserManagement");
            m_diagnostics = server.Channel<IDiagnostics>("Diagnostics");
            m_transfer = server.Channel<ITransfer>("Transfer");
            // First() throws when the server lists no product, so every test here needs at least
            // one seeded product; its guid is the product for posted logs, versions and license
            // keys.
            m_product = m_users.GetProducts(0, 0).First().Guid;
        }

        /// <summary>
        /// Sends the whole array as one chunk at offset 0 under a fresh transfer guid and returns
        /// that guid for a post call to refer to.
        /// </summary>
        private Guid Upload(byte[] bytes)
        {
            var xfer = Guid.NewGuid();
            m_transfer.UploadFileChunk(xfer.ToString(), 0, Convert.ToBase64String(bytes));
            return xfer;
        }

        /// <summary>
        /// Reads the whole file in one request, FileSize bytes from offset 0, and decodes it as
        /// UTF-8 for comparison with the text that was posted.
        /// </summary>
        private string Download(FileDownloadInfo file)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(m_transfer.DownloadFileChunk(file.TransferGuid.ToString(), 0, file.FileSize)));
        }

        [Fact]
        public void FilesTravelInChunks()
        {
            var xfer = Guid.NewGuid().ToString();
            // The offset of the next chunk is the count of bytes already sent: "hello " is 6
            // bytes, so "world" goes at 6 and the file becomes 11 bytes.
            Assert.Equal(0, m_transfer.UploadFileChunk(xfer, 0, Convert.ToBase64String(Encoding.UTF8.GetBytes("hello "))));
            m_transfer.UploadFileChunk(xfer, 6, Convert.ToBase64String(Encoding.UTF8.GetBytes("world")));
            Assert.Equal(11, m_transfer.GetFileSize(xfer));
            // Reading 5 bytes from offset 3 of "hello world" yields bytes 3 to 7, "lo wo", so
            // reads can start and stop inside the uploaded chunks.
            Assert.Equal("lo wo", Encoding.UTF8.GetString(Convert.FromBase64String(m_transfer.DownloadFileChunk(xfer, 3, 5))));
            Assert.Equal(404, m_server.Send("GET", "Transfer/Files/" + Guid.NewGuid() + "/Size").Item1);
        }

        [Fact]
        public void ClientLogsArePostedFoundAndDownloaded()
        {
            // The GZipStream must be disposed before ToArray so its final block reaches the
            // buffer; ToArray still works on the MemoryStream after the gzip stream closes it.
            var zipped = new MemoryStream();
            using (var gzip = new GZipStream(zipped, CompressionMode.Compress))
                gzip.Write(Encoding.UTF8.GetBytes("client trace"), 0, 12);
            string device = "dev" + Guid.NewGuid().ToString("N");
            // Only this first log sets isCompressed; the second is posted without the flag, and
            // the download below expects the compressed one back as its plain text.
            var log = m_diagnostics.PostClientLog(new ClientLogPost { productGuid = m_product, xferGuid = Upload(zipped.ToArray()), deviceName = device, filename = "trace.gz", isCompressed = true });
            m_diagnostics.PostClientLog(new ClientLogPost { productGuid = m_product, xferGuid = Upload(new byte[] { 65 }), deviceName = device, filename = "plain.log" });
            // A window of five minutes either side of now covers both posts; the assert after it
            // expects them in the order they were posted.
            var logs = m_diagnostics.GetClientLogs("admin", "1", DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow.AddMinutes(5), m_product.ToString(), 0, 0).Where(l => l.DeviceName == device).ToList();
            Assert.Equal(new[] { "trace.gz", "plain.log" }, logs.Select(l => l.Filename));
            // The posted bytes were gzip data, yet the download equals "client trace", so the
            // server returns the decompressed content.
            Assert.Equal("client trace", Download(m_diagnostics.RequestClientLogDownload(log.ToString())));
            Assert.Equal(404, m_server.Send("GET", "Diagnostics/ClientLogs/" + Guid.NewGuid()).Item1);
        }

        [Fact]
        public void ServerLogsArePostedStoredAndFoundByTimeAndGuid()
        {
            // The log spans 10:00 to 11:00 on a fixed day, so each time query below either
            // overlaps that hour or misses it.
            var start = new DateTime(2020, 3, 1, 10, 0, 0);
            var first = m_diagnostics.PostServerLog(new ServerLogPost { productGuid = m_product, xferGuid = Upload(Encoding.UTF8.GetBytes("server trace")), OriginalFilename = "s.log", DateLogStart = start, DateLogEnd = start.AddHours(1), type = 7, taskid = 3 });
            Assert.Equal("server trace", Download(m_diagnostics.RequestServerLogDownload(first.ToString())));
            // 10:30 to 12:00 overlaps the log's last half hour, and type "7" and task "3" match
            // the post, so exactly this log comes back.
            Assert.Equal(first, m_diagnostics.GetServerLogs(start.AddMinutes(30), start.AddHours(2), "", null, "7", "3", 0, 0).Single().LogGuid);
            // 12:00 to 13:00 starts after the log ends at 11:00, so nothing matches.
            Assert.Empty(m_diagnostics.GetServerLogs(start.AddHours(2), start.AddHours(3), "", null, "7", null, 0, 0));
            // With event time 12:00, a 1.5 hour window reaches 10:30, inside the log's span; a 0.5
            // hour window reaches only 11:30, past its end, so the next query is empty.
            Assert.Single(m_diagnostics.GetServerLogsByEventTime(start.AddHours(2), "1.5", "", null, "7"));
            Assert.Empty(m_diagnostics.GetServerLogsByEventTime(start.AddHours(2), "0.5", "", null, "7"));

            // Verbose logging is turned on just for the store call, and the stored server log is
            // then expected to contain request paths of this test.
            m_diagnostics.SetVerboseLogging("true");
            int stored = m_diagnostics.StoreCurrentServerLog().Single();
            m_diagnostics.SetVerboseLogging("false");
            // The test takes the last entry returned for the first log's guid as the log just
            // stored.
            var current = m_diagnostics.GetServerLogsByGuid(first.ToString(), "", null, "", 0, 0).Last();
            Assert.Contains("Diagnostics/ServerLogs", Download(m_diagnostics.RequestServerLogDownload(current.LogGuid.ToString())));
            // A windowHours value that is not a number is refused with 400.
            Assert.Equal(400, m_server.Send("GET", "Diagnostics/ServerLogsByEvent?eventTime=2020-03-01T12:00:00&windowHours=abc").Item1);
        }

        [Fact]
        public void AuditEventsAreRecordedAndFormatted()
        {
            string name = "Audit" + Guid.NewGuid().ToString("N");
            int organization = m_users.InsertOrganization(new OrganizationPost { Name = name, Email = name + "@example.org", Id = name });
            m_users.InsertUser(new UserPost { OrganizationUID = organization, Login = name, Password = "Passw0rd!" });
            // One successful sign-in through a channel that carries the new user's credentials,
            // then one refused sign-in with a wrong password sent as a raw request.
            m_server.Channel<IAuthenticationV2>("AuthenticationV2", Server.Basic(name, "Passw0rd!")).ValidateCredentials("", null, null);
            m_server.Send("GET", "AuthenticationV2/ValidateCredentials?location=x", null, Server.Basic(name, "wrong"));

            // Filtering by event codes "1,3", the new organization and the login leaves just these
            // two sign-in events, success first, each turned into a sentence.
            var events = m_diagnostics.GetAuditEvents("1,3", DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow.AddMinutes(5), organization.ToString(), name, 0, 0);
            Assert.Equal(new[] { name + " signed in.", "Sign-in refused for " + name + ": The login or password is wrong." }, events.Select(e => e.FormattedEvent));
            Assert.Equal(name, events[0].UserOrganizationName);
            // Paging arguments 1 and 1 leave one event of the two.
            Assert.Single(m_diagnostics.GetAuditEvents("1,3", DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow.AddMinutes(5), organization.ToString(), name, 1, 1));
            // A window starting five minutes ahead holds none of the events just written.
            Assert.Empty(m_diagnostics.GetAuditEvents("1", DateTime.UtcNow.AddMinutes(5), DateTime.UtcNow.AddMinutes(10), organization.ToString(), name, 0, 0));
            // Code "7" lists the creation of the user above by its UID, which is looked up with
            // GetUsers by login; the end passed is DateTime.MinValue and the event from a moment
            // ago is still expected.
            Assert.Contains(m_diagnostics.GetAuditEvents("7", DateTime.UtcNow.AddMinutes(-5), DateTime.MinValue, null, "admin", 0, 0), e => e.FormattedEvent == "users " + m_users.GetUsers("", null, null, null, name, null, null, null, null, null, null, null, null, null, null, "true", 0, 0, null).Single().UID + " created.");
            Assert.Equal((int)PlatformAuditEventCode.SessionStart, m_diagnostics.GetAuditFrameWork(0, 1).Single().EventId);
        }

        [Fact]
        public void ClientVersionsDevicesAndTheirUsage()
        {
            string device = "pc" + Guid.NewGuid().ToString("N");
            // Two versions for the same device and product; both count as uses in the usage report
            // below.
            m_diagnostics.InsertClientVersionInformation(new ClientVersionInformationPost { ProductGuid = m_product, DeviceName = device, Version = "1.0" });
            m_diagnostics.InsertClientVersionInformation(new ClientVersionInformationPost { ProductGuid = m_product, DeviceName = device, Version = "1.1" });
            var all = m_diagnostics.GetClientVersionInformation(DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow.AddMinutes(5), "1", "", "admin", "false", 0, 0).Where(v => v.DeviceName == device);
            Assert.Equal(new[] { "1.0", "1.1" }, all.Select(v => v.Version));
            // With "true" and no dates the device appears once, with the version inserted last.
            Assert.Equal("1.1", m_diagnostics.GetClientVersionInformation(DateTime.MinValue, DateTime.MinValue, "1", "", "admin", "true", 0, 0).Single(v => v.DeviceName == device).Version);
            Assert.Contains(device, m_diagnostics.GetDevices(m_product.ToString(), 0, 0));
            var usage = m_server.Channel<IReport>("Report").GetDeviceUsage("1", m_product.ToString(), DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow.AddMinutes(5), 0, 0).Single(d => d.DeviceName == device);
            // Two version inserts give a UseCount of 2, and the report carries the newer version.
            Assert.Equal(2, usage.UseCount);
            Assert.Equal("1.1", usage.Version);
        }

        [Fact]
        public void LicenseUsageReportIsNarrowedBySiteAndGroup()
        {
            // ann is placed in the site, bob only in the group, so a site filter and a group
            // filter each narrow the report to a different user.
            string id = "Use" + Guid.NewGuid().ToString("N"), author = LicenseTypeGuids.Author.ToString();
            int organization = m_users.InsertOrganization(new OrganizationPost { Name = id, Email = id + "@example.org", Id = id });
            int site = m_users.InsertSite(new SitePost { OrganizationUID = organization, Name = "Site" });
            int group = m_users.InsertGroup(new GroupPost { OrganizationUID = organization, Name = "Group", RoleUID = 2 });
            int ann = m_users.InsertUser(new UserPost { OrganizationUID = organization, Login = "ann" + id, Password = "x", SiteUID = site });
            int bob = m_users.InsertUser(new UserPost { OrganizationUID = organization, Login = "bob" + id, Password = "x" });
            m_users.AddGroupEnrollment(group.ToString(), new[] { bob });
            // A key for 2 Author licenses valid for a year is made for this organization's Id,
            // turned into a disposition and imported, so both grants below fit.
            m_users.ImportLicenseKeyWithDisposition(m_users.GetLicenseKeyDisposition(m_users.GetLicenseKey(m_product.ToString(), Guid.Empty.ToString(), author, id, 2, 0, DateTime.UtcNow.AddYears(1))));
            m_users.GrantLicense(author, ann, 0, 0, 0);
            m_users.GrantLicense(author, bob, 0, 0, 0);
            // Single throws unless the filters narrow the report to exactly one row, so each
            // assert also checks that the other user is left out.
            Func<string, string, string> only = (s, g) => m_diagnostics.GetLicenseUsageReport(organization.ToString(), author, s, g, DateTime.MinValue, DateTime.MinValue, 0, 0).Single().quasarenLogin;
            Assert.Equal("ann" + id, only(site.ToString(), ""));
            Assert.Equal("bob" + id, only("", group.ToString()));
        }

        [Fact]
        public void NodesRegisterAndTestMailsUseTheGivenSettings()
        {
            // The node running the tests must be registered under this machine's host name with a
            // positive uptime.
            var node = m_diagnostics.GetQUASARENNodeInfo().Single(n => n.NodeHostName == System.Net.Dns.GetHostName());
            Assert.True(node.Uptime > 0);
            string to = Guid.NewGuid().ToString("N") + "@example.org";
            var port = m_server.Channel<ISetting>("Setting").GetSetting("SMTPPort", "System", "", "value").Value;
            // The last argument is the sender, which the assert looks for in the From header of
            // the received mail.
            m_diagnostics.TestSMTPSettings("127.0.0.1", port, "false", "true", "", "", "nobody@example.org", to, "tester@example.org");
            Assert.Contains("From: tester@example.org", m_server.Mails(to).Single());
            // A request carrying only host, port 1 and recipient is refused with 400 instead of
            // being sent.
            Assert.Equal(400, m_server.Send("GET", "Diagnostics/TestSMTPSettings?host=127.0.0.1&port=1&to=" + to).Item1);
        }

        [Fact]
        public void MigrateOrganizationMovesItsContentsAndDisablesIt()
        {
            // Names repeat across calls, so the Id takes a new guid to stay unique.
            Func<string, int> organization = name => m_users.InsertOrganization(new OrganizationPost { Name = name, Email = name + "@example.org", Id = name + Guid.NewGuid().ToString("N") });
            int source = organization("Source"), target = organization("Target");
            m_users.InsertSite(new SitePost { OrganizationUID = source, Name = "Old" });
            m_users.InsertSite(new SitePost { OrganizationUID = target, Name = "New" });
            int user = m_users.InsertUser(new UserPost { OrganizationUID = source, Login = "m" + Guid.NewGuid().ToString("N"), Password = "x" });
            // Migration of the source into the target returns 1.
            Assert.Equal(1, m_diagnostics.MigrateOrganization(new MigrateOrganizationData { SourceOrganizationUID = source, TargetOrganizationUID = target }));
            Assert.Equal(target, m_users.GetUser(user.ToString()).OrganizationUID);
            // After the move the target holds its own site and the moved one with SiteIDs 1 and 2,
            // so the two don't share an id.
            Assert.Equal(new[] { 1, 2 }, m_users.GetSites("", target.ToString(), null, 0, 0, null).Select(s => s.SiteID).OrderBy(i => i));
            Assert.True(m_users.GetOrganization(source.ToString()).Disabled);
        }

        [Fact]
        public void SchedulerEntriesAreUpdatedAndReset()
        {
            // The test expects exactly five scheduler entries in the database and changes only the
            // first.
            var entries = m_users.GetSchedulerEntries(DateTime.MinValue, DateTime.MinValue, "", "", 0, 0);
            Assert.Equal(5, entries.Count);
            string uid = entries[0].UID.ToString();
            m_users.UpdateScheduledEntry(uid, new SchedulerEntryPut { TargetNode = "node-a", WillRunNextAt = new DateTime(2030, 1, 1) });
            Assert.Equal("node-a", m_users.GetSchedulerEntry(uid).TargetNode);
            // Only the updated entry is due between 2029-12-31 and 2030-01-02 and still Pending.
            Assert.Single(m_users.GetSchedulerEntries(new DateTime(2029, 12, 31), new DateTime(2030, 1, 2), "Pending", "", 0, 0));
            // Marking the entry in progress directly in the table takes it out of the Pending
            // filter; the reset call then has to bring back Pending.
            m_server.Sql("UPDATE schedulerentry SET InProgress = 1 WHERE UID = " + uid);
            Assert.Empty(m_users.GetSchedulerEntries(new DateTime(2029, 12, 31), new DateTime(2030, 1, 2), "Pending", "", 0, 0));
            m_users.ResetScheduledEntry(uid);
            Assert.Equal((byte)NASScheduleInProgressTypes.Pending, m_users.GetSchedulerEntry(uid).InProgress);
        }
    }
}
