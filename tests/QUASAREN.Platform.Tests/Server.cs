using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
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
        public readonly string BaseAddress;
        public readonly string FileFolder;
        private readonly System.Collections.Generic.List<ServiceHost> m_hosts;

        public Server()
        {
            var connection = new NpgsqlConnectionStringBuilder(Environment.GetEnvironmentVariable("QUASAREN_TEST_DB")
                ?? "Host=localhost;Username=quasaren;Password=quasaren;Database=quasaren_test");
            var database = connection.Database;
            var admin = new NpgsqlConnectionStringBuilder(connection.ConnectionString) { Database = "postgres", Pooling = false };
            using (var db = new NpgsqlConnection(admin.ConnectionString))
            {
                db.Open();
                new NpgsqlCommand("DROP DATABASE IF EXISTS " + database + " WITH (FORCE)", db).ExecuteNonQuery();
                new NpgsqlCommand("CREATE DATABASE " + database, db).ExecuteNonQuery();
            }
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            BaseAddress = "http://localhost:" + port + "/QUASAREN/";
            FileFolder = Path.Combine(Path.GetTempPath(), "quasaren-test-" + port);
            m_hosts = Program.Start(BaseAddress, connection.ConnectionString, FileFolder);
        }

        /// <summary>
        /// A client of one contract. Mono's client drops the '?' when the first query value is
        /// null, so the tests send "" there.
        /// </summary>
        public T Channel<T>(string name) where T : class
        {
            return new WebChannelFactory<T>(new WebHttpBinding(), new Uri(BaseAddress + name)).CreateChannel();
        }

        /// <summary>
        /// A raw request, where the status code is the point; answers the status and the body.
        /// </summary>
        public Tuple<int, string> Send(string method, string path, string body = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(BaseAddress + path);
            request.Method = method;
            if (body != null)
            {
                request.ContentType = "application/xml";
                var bytes = Encoding.UTF8.GetBytes(body);
                using (var stream = request.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
            }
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
            foreach (var host in m_hosts)
                host.Close();
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<Server>
    {
    }
}
