using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using QUASAREN.Platform.Services;

namespace QUASAREN.Platform
{
    /// <summary>
    /// The QUASAREN Platform server: serves every contract over web HTTP at BaseAddress + the
    /// contract's name without its leading I.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// One ServiceHost per class; Mono's hosts take one class per contract set.
        /// </summary>
        public static readonly Type[] ServiceClasses =
        {
            typeof(TestSvc),
            typeof(UserManagementSvc),
            typeof(AuthenticationSvc),
            typeof(SessionSvc),
            typeof(SettingSvc),
            typeof(ConfigurationSvc),
            typeof(MessagingSvc),
            typeof(ReportSvc),
            typeof(TransferSvc),
            typeof(DiagnosticsSvc),
        };

        /// <summary>
        /// Where stored files (transfers, logs) live.
        /// </summary>
        public static string FileFolder { get; private set; }

        public static DateTime StartTime { get; private set; }

        /// <summary>
        /// The hosts that Start opened.
        /// </summary>
        public static List<ServiceHost> Hosts { get; private set; }

        public static void Main(string[] args)
        {
            var settings = ConfigurationManager.AppSettings;
            var hosts = Start(settings["BaseAddress"],
                ConnectionStringEncryptor.Decrypt(settings[ConnectionStringEncryptor.EncryptedSetting]),
                settings["FileFolder"]);
            Console.WriteLine("QUASAREN Platform serving at " + settings["BaseAddress"]);
            Thread.Sleep(Timeout.Infinite);
            GC.KeepAlive(hosts);
        }

        /// <summary>
        /// Creates the schema when its tables are missing and opens the hosts. Main and the tests
        /// start the program here.
        /// </summary>
        public static List<ServiceHost> Start(string baseAddress, string connectionString, string fileFolder)
        {
            StartTime = DateTime.UtcNow;
            Database.ConnectionString = connectionString;
            FileFolder = Path.GetFullPath(fileFolder);
            Directory.CreateDirectory(FileFolder);
            Database.CreateSchemaIfMissing();
            DiagnosticsSvc.CheckIn(true);
            CheckInTimer = new Timer(state =>
            {
                try
                {
                    DiagnosticsSvc.CheckIn(false);
                }
                catch (Exception e)
                {
                    // A failure on the timer's thread would end the process.
                    DiagnosticsSvc.Log("Check-in failed: " + e.Message);
                }
            }, null, 60000, 60000);
            if (!baseAddress.EndsWith("/"))
                baseAddress += "/";
            var hosts = Hosts = new List<ServiceHost>();
            foreach (var serviceClass in ServiceClasses)
            {
                // No base address: each host would serve its help page there, and Mono lets one
                // listener have a prefix.
                var host = new ServiceHost(serviceClass);
                var errorHandler = new QUASARENErrorHandler();
                foreach (var contract in serviceClass.GetInterfaces()
                    .Where(i => i.IsDefined(typeof(ServiceContractAttribute), false)))
                {
                    // The trailing '/' keeps Mono from taking AuthenticationV2/... for Authentication.
                    var endpoint = host.AddServiceEndpoint(contract, new QUASARENWebHttpBinding(), baseAddress + contract.Name.Substring(1) + "/");
                    endpoint.Behaviors.Add(new WebHttpBehavior());
                    endpoint.Behaviors.Add(errorHandler);
                }
                host.Description.Behaviors.Add(errorHandler);
                host.Open();
                hosts.Add(host);
            }
            DiagnosticsSvc.Log("Started at " + baseAddress);
            return hosts;
        }

        /// <summary>
        /// Checks this node in each minute.
        /// </summary>
        private static Timer CheckInTimer;
    }
}
