/*
 * Gives the tests one running copy of the program on a fresh database. The constructor drops and
 * recreates the test database, picks two free loopback ports and starts smtp-sink on one of them,
 * writing mail into a temporary folder. It then starts the service hosts through Program.Start and
 * points the SMTP settings at the sink. That last step goes through the running Setting service,
 * so it can only happen after the start. Tests call the server through typed clients from Channel,
 * or through Send when the status code matters. They read mail through Mails and adjust rows
 * directly through Sql; Dispose closes the hosts and kills the sink.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Text;
using Npgsql;
using Xunit;

namespace QUASAREN.Platform.Tests
{
    /// <summary>
    /// Starts the program once, through Program.Start, on a loopback port against a fresh
    /// database, and calls it over HTTP as a client would.
    /// </summary>
    public class Server : IDisposable
    {
        /// <summary>
        /// Ends in "/QUASAREN/", so a contract name such as "Setting" or a raw path can be appended
        /// directly.
        /// </summary>
        public readonly string BaseAddress;
        public readonly string FileFolder;
        public readonly string ConnectionString;

        /// <summary>
        /// The seeded administrator, whose first password README names.
        /// </summary>
        public static readonly string Admin = Basic("admin", "Quasaren1!");
        public readonly string MailFolder;
        private readonly System.Collections.Generic.List<ServiceHost> m_hosts;
        private readonly System.Diagnostics.Process m_smtpSink;

        public Server()
        {
            // The environment variable, when set, replaces the whole default connection string;
            // only its Database name is reused below for the drop and create.
            var connection = new NpgsqlConnectionStringBuilder(Environment.GetEnvironmentVariable("QUASAREN_TEST_DB")
                ?? "Host=localhost;Username=quasaren;Password=quasaren;Database=quasaren_test");
            var database = connection.Database;
            // Connects to the "postgres" database instead, since the test database cannot be
            // dropped from a session inside it; with pooling off, the connection really closes
            // when the block ends.
            var admin = new NpgsqlConnectionStringBuilder(connection.ConnectionString) { Database = "postgres", Pooling = false };
            using (var db = new NpgsqlConnection(admin.ConnectionString))
            {
                db.Open();
                // WITH (FORCE) ends sessions still open on the old database so the drop does not
                // fail on them; the name is inserted into the SQL text as it stands.
                new NpgsqlCommand("DROP DATABASE IF EXISTS " + database + " WITH (FORCE)", db).ExecuteNonQuery();
                new NpgsqlCommand("CREATE DATABASE " + database, db).ExecuteNonQuery();
            }
            // Each port also names a temp folder, so fixtures started with different ports do not
            // share mail or file folders.
            int port = FreePort(), smtpPort = FreePort();
            MailFolder = Path.Combine(Path.GetTempPath(), "quasaren-mail-" + smtpPort);
            Directory.CreateDirectory(MailFolder);
            m_smtpSink = System.Diagnostics.Process.Start("smtp-sink", "-u root -d " + MailFolder + "/%M. 127.0.0.1:" + smtpPort + " 10");
            BaseAddress = "http://localhost:" + port + "/QUASAREN/";
            FileFolder = Path.Combine(Path.GetTempPath(), "quasaren-test-" + port);
            ConnectionString = connection.ConnectionString;
            // The returned hosts are kept only so that Dispose can close them.
            m_hosts = Program.Start(BaseAddress, ConnectionString, FileFolder);
            // Uses the default Admin authorization; the sink's host and port become system-wide
            // settings, so every mail the program sends lands in MailFolder.
            var settings = Channel<QUASAREN.Platform.Services.ISetting>("Setting");
            settings.SaveSetting("SMTPHost", "127.0.0.1", "System", "");
            settings.SaveSetting("SMTPPort", smtpPort.ToString(), "System", "");
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose a free port; the listener is stopped straight away so
            // the program or the sink can bind that port afterwards.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The mails that smtp-sink saved for the recipient, oldest first, once there are count.
        /// </summary>
        public System.Collections.Generic.List<string> Mails(string recipient, int count = 1)
        {
            // Polls at most 51 times, 100 ms apart, for about five seconds in total. On the last
            // pass it returns whatever matched, even fewer than count, so the caller's Single or
            // Last assertion is what fails. Matching is a plain substring test on "To: " plus the
            // recipient, and files are ordered by last write time.
            for (int wait = 0; ; wait++)
            {
                var mails = Directory.GetFiles(MailFolder).OrderBy(File.GetLastWriteTimeUtc).Select(File.ReadAllText)
                    .Where(m => m.Contains("To: " + recipient)).ToList();
                if (mails.Count >= count || wait == 50)
                    return mails;
                System.Threading.Thread.Sleep(100);
            }
        }

        public static string Basic(string login, string password)
        {
            // For example, Basic("a", "b") encodes the UTF-8 bytes of "a:b" and gives "Basic
            // YTpi".
            return "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + password));
        }

        /// <summary>
        /// Runs SQL on the test database: only to move the clock of a row (a session's expiry, a
        /// lockout date) that no call moves.
        /// </summary>
        public void Sql(string sql)
        {
            // Opens a fresh connection for each call and discards any result rows; the text is run
            // exactly as given.
            using (var db = new NpgsqlConnection(ConnectionString))
            {
                db.Open();
                new NpgsqlCommand(sql, db).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A client of one contract. Mono's client drops the '?' when the first query value is
        /// null, so the tests send "" there.
        /// </summary>
        public T Channel<T>(string name, string authorization = null) where T : class
        {
            // Builds a new factory and channel on every call, at BaseAddress plus the contract
            // name, for example ".../QUASAREN/Messaging".
            var factory = new WebChannelFactory<T>(new WebHttpBinding(), new Uri(BaseAddress + name));
            // Only null falls back to Admin; passing "" sends an empty Authorization header, which
            // is how tests make calls without credentials.
            factory.Endpoint.Behaviors.Add(new Authorization(authorization ?? Admin));
            return factory.CreateChannel();
        }

        /// <summary>
        /// Sends the Authorization header with each call of a channel.
        /// </summary>
        private class Authorization : IEndpointBehavior, IClientMessageInspector
        {
            private readonly string m_value;

            public Authorization(string value)
            {
                m_value = value;
            }

            public object BeforeSendRequest(ref Message request, IClientChannel channel)
            {
                object property;
                // Reuses the HTTP property if one is already on the message, so headers set
                // elsewhere survive; otherwise it attaches a new one.
                if (!request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out property))
                    request.Properties[HttpRequestMessageProperty.Name] = property = new HttpRequestMessageProperty();
                ((HttpRequestMessageProperty)property).Headers["Authorization"] = m_value;
                // No correlation state is needed, since AfterReceiveReply does nothing.
                return null;
            }

            public void AfterReceiveReply(ref Message reply, object correlationState) { }
            /// <summary>
            /// Adding this object as a message inspector is what makes BeforeSendRequest run on
            /// each call; the other interface members are empty.
            /// </summary>
            public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) { clientRuntime.MessageInspectors.Add(this); }
            public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }
            public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) { }
            public void Validate(ServiceEndpoint endpoint) { }
        }

        /// <summary>
        /// A raw request, where the status code is the point; answers the status and the body.
        /// </summary>
        public Tuple<int, string> Send(string method, string path, string body = null, string authorization = "admin")
        {
            var request = (HttpWebRequest)WebRequest.Create(BaseAddress + path);
            request.Method = method;
            // The default "admin" is replaced by the Admin header, null sends no Authorization
            // header at all, and any other string is sent as given.
            if (authorization != null)
                request.Headers["Authorization"] = authorization == "admin" ? Admin : authorization;
            // "" sends an explicit zero Content-Length, as for a PUT with no body; null sends no
            // body, and any other text is sent as UTF-8 XML.
            if (body == "")
                request.ContentLength = 0;
            else if (body != null)
            {
                request.ContentType = "application/xml";
                var bytes = Encoding.UTF8.GetBytes(body);
                using (var stream = request.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
            }
            // Error statuses arrive as a WebException carrying a response; that response is used
            // so the caller gets the status and body. Failures without a response, such as a
            // refused connection, still throw.
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                response = (HttpWebResponse)e.Response;
            }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
                return Tuple.Create((int)response.StatusCode, reader.ReadToEnd());
        }

        public void Dispose()
        {
            // Closes every host that Program.Start returned, then stops the mail sink.
            foreach (var host in m_hosts)
                host.Close();
            m_smtpSink.Kill();
        }
    }

    /// <summary>
    /// Every test class marked [Collection("Server")] shares this one Server instance, so the
    /// database is created and the program started once for all of them.
    /// </summary>
    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<Server>
    {
    }
}
