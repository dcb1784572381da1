/*
 * Answers status questions about this node and its setup: the host name and UTC time, the redirect
 * stored for an organization and product, and the state of each hosted service. Every call reads
 * fresh values, and nothing is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform.Services
{
    /// <summary>
    /// The state of this node and the configured redirects.
    /// </summary>
    public class ConfigurationSvc : IConfiguration
    {
        public PlatformStatus Status()
        {
            return new PlatformStatus { ServerTime = DateTime.UtcNow, QUASARENNode = Dns.GetHostName() };
        }

        /// <summary>
        /// The redirect is the Organization-level setting named Redirect.{productGuid} of the
        /// organization with that institution code.
        /// </summary>
        public string GetRedirect(string institutionCode, string productGuid)
        {
            // The setting name is compared in lowercase on both sides, so a setting saved as
            // redirect.X matches Redirect.X; the product part comes from productGuid as read by
            // Database.Guid.
            return Database.Single<string>("SELECT s.Value FROM setting s JOIN organization o ON o.UID = s.ObjectId " +
                "WHERE s.Level = 'Organization' AND o.InstitutionCode = @Code AND lower(s.Name) = lower(@Name)",
                new { Code = institutionCode, Name = "Redirect." + Database.Guid(productGuid, "productGuid") }, "Redirect");
        }

        public List<LoadableInfo> GetLoadables()
        {
            // There is one entry per host in Program.Hosts. A host is Up only when its state is
            // Opened, so Created, Opening, Closing, Closed and Faulted hosts all show as Down.
            return Program.Hosts.Select(host => new LoadableInfo
            {
                Node = Dns.GetHostName(),
                Description = host.Description.ServiceType.Name,
                AssemblyPath = host.Description.ServiceType.Assembly.Location,
                Type = LoadableType.PlatformService,
                Version = host.Description.ServiceType.Assembly.GetName().Version.ToString(),
                Status = host.State == CommunicationState.Opened ? LoadableStatus.Up : LoadableStatus.Down
            }).ToList();
        }

        public void IsAlive()
        {
        }
    }
}
