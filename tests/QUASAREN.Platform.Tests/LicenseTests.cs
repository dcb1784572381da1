/*
 * Covers license types, license keys, licenses and license grants in user management. Each test
 * builds a new organization, whose Id m_id is written into keys, with two users ann and bob. A key
 * is made by the server, read into a disposition and imported, which creates a license for that
 * organization whose count caps how many users may hold a grant at once. Some checks use raw
 * requests to read status codes, and one expires a license directly in the table through Sql.
 */
using System;
using System.Linq;
using QUASAREN.Platform.Constants;
using QUASAREN.Platform.Objects;
using QUASAREN.Platform.Services;
using Xunit;

namespace QUASAREN.Platform.Tests
{
    [Collection("Server")]
    public class LicenseTests
    {
        private static readonly string Author = LicenseTypeGuids.Author.ToString(), None = Guid.Empty.ToString();
        private readonly Server m_server;
        private readonly IUserManagement m_users;
        private readonly string m_id;
        private readonly int m_organization, m_ann, m_bob;

        public LicenseTests(Server server)
        {
            m_server = server;
            m_users = server.Channel<IUserManagement>("UserManagement");
            m_id = "Lic" + Guid.NewGuid().ToString("N");
            m_organization = m_users.InsertOrganization(new OrganizationPost { Name = m_id, Email = m_id + "@example.org", Id = m_id });
            m_ann = m_users.InsertUser(new UserPost { OrganizationUID = m_organization, Login = "ann" + m_id, Password = "Passw0rd!" });
            m_bob = m_users.InsertUser(new UserPost { OrganizationUID = m_organization, Login = "bob" + m_id, Password = "Passw0rd!" });
        }

        /// <summary>
        /// Makes a key for the first product and the Author type, bound to this organization's Id,
        /// with the given count, mode and expiry.
        /// </summary>
        private string Key(int count, DateTime expires, EntityModes mode = EntityModes.User)
        {
            return m_users.GetLicenseKey(m_users.GetProducts(0, 0).First().Guid.ToString(), None, Author, m_id, count, (int)mode, expires);
        }

        private void Import(string key)
        {
            m_users.ImportLicenseKeyWithDisposition(m_users.GetLicenseKeyDisposition(key));
        }

        /// <summary>
        /// Returns whether the grant was given; false means the user got no license.
        /// </summary>
        private bool Grant(int user)
        {
            return m_users.GrantLicense(Author, user, (int)EntityModes.User, 0, 0);
        }

        [Fact]
        public void LicenseTypesAreSeededAndKept()
        {
            // Paging 0 and 1 returns the first seeded type, which must be Author.
            Assert.Equal("Author", m_users.GetLicenseTypes(0, 1).Single().Name);
            int uid = m_users.InsertLicenseType(new LicenseType { Guid = Guid.NewGuid(), Name = "Extra", ProductUID = 1 });
            var type = m_users.GetLicenseType(uid.ToString());
            type.Name = "Renamed";
            m_users.UpdateLicenseType(type);
            Assert.Equal("Renamed", m_users.GetLicenseType(uid.ToString()).Name);
            m_users.DeleteLicenseType(uid.ToString());
            Assert.Equal(404, m_server.Send("GET", "UserManagement/LicenseTypes/" + uid).Item1);
        }

        [Fact]
        public void KeysBecomeLicencesOfTheirOrganization()
        {
            string key = Key(3, DateTime.UtcNow.AddYears(1));
            // Reading a key only reports its contents, organization Id and count, before anything
            // is imported.
            var disposition = m_users.GetLicenseKeyDisposition(key);
            Assert.Equal(m_id, disposition.OrganizationId);
            Assert.Equal(3, disposition.Count);
            Import(key);
            var license = m_users.GetLicenses(m_organization, 0, 0).Single();
            Assert.Equal(3, m_users.GetLicense(license.UID.ToString()).Count);
            // Filtering organizations by the Author license type finds the organization that now
            // holds one.
            Assert.Equal(m_organization, m_users.GetOrganizations("", null, null, null, Author, null, null, null, 0, 0, null).Single(o => o.Id == m_id).UID);
            Grant(m_ann);
            // One grant out of three shows as Count 3 and Granted 1.
            var summary = m_users.GetLicenseSummaries(m_organization, Author, 0, 0).Single();
            Assert.Equal(3, summary.Count);
            Assert.Equal(1, summary.Granted);

            m_users.DeleteLicense(license.UID.ToString());
            // A Site-mode key of two is imported after the first license is deleted;
            // DeleteLicenseNMC for this organization then leaves no license.
            Import(Key(2, DateTime.UtcNow.AddYears(1), EntityModes.Site));
            m_users.DeleteLicenseNMC(Author, "1", "", m_organization.ToString());
            Assert.Empty(m_users.GetLicenses(m_organization, 0, 0));
        }

        [Fact]
        public void LicencesAreGrantedFoundAndRevoked()
        {
            Import(Key(5, DateTime.UtcNow.AddYears(1)));
            Assert.True(Grant(m_ann));
            Assert.Equal(Author, m_users.GetLicenseGrants(m_ann.ToString(), Author, "").Single().LicenseTypeGuid.ToString());
            Assert.Equal(new[] { m_ann }, m_users.GetUsers(m_organization.ToString(), null, null, null, null, null, null, null, null, null, "true", Author, null, null, null, null, 0, 0, null).Select(u => u.UID));

            var asBob = m_server.Channel<IUserManagement>("UserManagement", Server.Basic("bob" + m_id, "Passw0rd!"));
            // bob was never granted a license, yet asking as bob returns a grant for him and the
            // summary then counts two granted.
            Assert.Equal(m_bob, asBob.GetLicenseGrant(None, Author).UserUID);
            Assert.Equal(2, m_users.GetLicenseSummaries(m_organization, Author, 0, 0).Single().Granted);

            Assert.True(m_users.RevokeLicense(Author, m_ann, (int)EntityModes.User, 0, 0));
            Assert.Empty(m_users.GetLicenseGrants(m_ann.ToString(), Author, ""));
            // Revoking again returns false because ann no longer holds a grant.
            Assert.False(m_users.RevokeLicense(Author, m_ann, (int)EntityModes.User, 0, 0));
        }

        [Fact]
        public void LicenseUsageCountsTheHoldersSignIns()
        {
            Import(Key(5, DateTime.UtcNow.AddYears(1)));
            Grant(m_ann);
            var auth = m_server.Channel<IAuthenticationV2>("AuthenticationV2", Server.Basic("ann" + m_id, "Passw0rd!"));
            // Two sign-ins by the license holder are counted as two logins in the usage report.
            auth.ValidateCredentials("", null, null);
            auth.ValidateCredentials("", null, null);
            var usage = m_server.Channel<IReport>("Report").GetLicenseUsage(m_organization.ToString(), Author, DateTime.UtcNow.AddHours(-1), DateTime.UtcNow.AddHours(1), 0, 0).Single();
            Assert.Equal("ann" + m_id, usage.quasarenLogin);
            Assert.Equal(2, usage.loginCount);
            // A window an hour ahead still returns ann's row, with a login count of 0.
            Assert.Equal(0, m_server.Channel<IReport>("Report").GetLicenseUsage(m_organization.ToString(), Author, DateTime.UtcNow.AddHours(1), DateTime.UtcNow.AddHours(2), 0, 0).Single().loginCount);
        }

        [Fact]
        public void TheChecksThatLicencesRestOn()
        {
            string key = Key(1, DateTime.UtcNow.AddYears(1));
            // The part before the dot is taken from a key for 100 licenses and joined to the rest
            // of the key for one license; the result is refused with 400.
            string altered = Key(100, DateTime.UtcNow.AddYears(1)).Split('.')[0] + "." + key.Split('.')[1];
            Assert.Equal(400, m_server.Send("GET", "UserManagement/LicenseKeyDispositions?licenseKey=" + altered).Item1);
            // A key that expired two days ago is refused with 400 on import.
            Assert.Equal(400, m_server.Send("POST", "UserManagement/LicenseKeyDispositions", "<LicenseKeyDisposition xmlns=\"http://schemas.datacontract.org/2004/07/QUASAREN.Platform.Objects\"><LicenseKey>" +
                Key(5, DateTime.UtcNow.AddDays(-2)) + "</LicenseKey></LicenseKeyDisposition>").Item1);

            Import(key);
            // Importing the same key again is refused with 409, and so is the same key with a
            // trailing "=".
            foreach (var spelling in new[] { key, key + "=" })
                Assert.Contains("409", Assert.Throws<System.Net.WebException>(() => Import(spelling)).Message);
            // Asking for the license grant of an unknown user guid answers 404.
            Assert.Equal(404, m_server.Send("GET", "UserManagement/LicenseGrant/" + Guid.NewGuid() + "/" + Author).Item1);
            Assert.True(Grant(m_ann));
            // The key was for one license, so bob is refused while ann holds it and granted once
            // ann's grant is revoked.
            Assert.False(Grant(m_bob));
            m_users.RevokeLicense(Author, m_ann, (int)EntityModes.User, 0, 0);
            Assert.True(Grant(m_bob));

            // Setting ExpiresOn to yesterday makes new grants fail and drops bob's existing grant
            // from the list.
            m_server.Sql("UPDATE license SET ExpiresOn = now() - interval '1 day' WHERE OrganizationUID = " + m_organization);
            Assert.False(Grant(m_ann));
            Assert.Empty(m_users.GetLicenseGrants(m_bob.ToString(), Author, ""));
        }
    }
}
