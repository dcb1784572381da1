/*
 * Tests the user management service: organizations, sites, users, groups, group enrollment,
 * partners, seeded products and roles, and the combined organization-and-site search. Each test
 * names its organization with a fresh GUID or derives logins from the new organization UID, so
 * rows stay apart in the shared database. NewOrganization fixes City, State, an "IC-"
 * InstitutionCode and an "ID-" Id, which the search tests later rely on.
 */
using System;
using System.Linq;
using QUASAREN.Platform.Objects;
using QUASAREN.Platform.Services;
using Xunit;

namespace QUASAREN.Platform.Tests
{
    [Collection("Server")]
    public class UserManagementTests
    {
        private readonly Server m_server;
        private readonly IUserManagement m_users;

        public UserManagementTests(Server server)
        {
            m_server = server;
            m_users = server.Channel<IUserManagement>("UserManagement");
        }

        private int NewOrganization(string name)
        {
            // Every organization is created in Springfield, IL with InstitutionCode "IC-" plus the
            // name and a minimum password length of 8.
            return m_users.InsertOrganization(new OrganizationPost
            {
                Name = name, Email = name + "@example.org", Id = "ID-" + name, City = "Springfield", State = "IL",
                InstitutionCode = "IC-" + name, PasswordMinLength = 8
            });
        }

        /// <summary>
        /// FirstName is "First" plus the login, so part of a name can be searched for; site is left
        /// out when null.
        /// </summary>
        private int NewUser(int organization, string login, int? site = null)
        {
            return m_users.InsertUser(new UserPost
            {
                OrganizationUID = organization, SiteUID = site, Login = login, Password = "Passw0rd!",
                FirstName = "First" + login, LastName = "Last", EmailAddress = login + "@example.org"
            });
        }

        [Fact]
        public void OrganizationsAreInsertedFoundUpdatedAndDeleted()
        {
            int uid = NewOrganization("Orgs" + Guid.NewGuid().ToString("N"));
            var found = m_users.GetOrganization(uid.ToString());
            // A new organization defaults to the "ByAccount" licensing mode; its unique
            // institution code finds exactly one organization.
            Assert.Equal("ByAccount", found.LicensingMode);
            Assert.Single(m_users.GetOrganizations("", found.InstitutionCode, null, null, null, null, null, null, 0, 0, null));

            // After disabling, passing "false" in that filter position no longer finds the
            // organization.
            m_users.UpdateOrganization(uid.ToString(), new OrganizationPut { Disabled = true });
            Assert.Empty(m_users.GetOrganizations("", found.InstitutionCode, null, null, null, "false", null, null, 0, 0, null));

            m_users.DeleteOrganization(uid.ToString());
            // Once deleted, the organization's raw path answers 404.
            Assert.Equal(404, m_server.Send("GET", "UserManagement/Organizations/" + uid).Item1);
        }

        [Fact]
        public void UpdateOrganizationLeavesTheMembersItDidNotSend()
        {
            int uid = NewOrganization("Keep" + Guid.NewGuid().ToString("N"));
            // Sends only Address1 and PasswordMinLength; City, Name and Disabled must keep the
            // values they had before the update.
            m_users.UpdateOrganization(uid.ToString(), new OrganizationPut { Address1 = "1 Main St", PasswordMinLength = 10 });
            var updated = m_users.GetOrganization(uid.ToString());
            Assert.Equal("1 Main St", updated.Address1);
            Assert.Equal(10, updated.PasswordMinLength);
            Assert.Equal("Springfield", updated.City);
            Assert.StartsWith("Keep", updated.Name);
            Assert.False(updated.Disabled);
        }

        [Fact]
        public void SitesAreNumberedWithinTheirOrganization()
        {
            int organization = NewOrganization("Sites" + Guid.NewGuid().ToString("N"));
            // Site IDs count from 1 within each organization: after the first site, GetNextSiteID
            // answers 2, and the two sites list as 1 and 2.
            int first = m_users.InsertSite(new SitePost { OrganizationUID = organization, Name = "North" });
            Assert.Equal(2, m_users.GetNextSiteID(organization.ToString()));
            m_users.InsertSite(new SitePost { OrganizationUID = organization, Name = "South" });
            m_users.UpdateSite(first.ToString(), new SitePut { City = "Salem" });
            Assert.Equal("Salem", m_users.GetSite(first.ToString()).City);
            Assert.Equal(new[] { 1, 2 }, m_users.GetSites("", organization.ToString(), null, 0, 0, null).Select(s => s.SiteID));
            // With "0" as the organization, the list still includes this organization's site.
            Assert.Contains(m_users.GetSites("", "0", null, 0, 0, null), s => s.UID == first);
            // The "%" in "IC-Sites%" works as a wildcard on the code prefix, and the last argument
            // "Sites" fills in each organization's Sites, two here.
            Assert.Equal(2, m_users.GetOrganizations("", "IC-Sites%", null, null, null, null, null, null, 0, 0, "Sites")
                .Single(o => o.UID == organization).Sites.Count);
            m_users.DeleteSite(first.ToString());
            Assert.Equal(404, m_server.Send("GET", "UserManagement/Sites/" + first).Item1);
        }

        [Fact]
        public void UsersAreFoundByTheirFiltersAndDeleted()
        {
            int organization = NewOrganization("Users" + Guid.NewGuid().ToString("N"));
            int site = m_users.InsertSite(new SitePost { OrganizationUID = organization, Name = "Clinic" });
            // Built from the new organization UID, so no other test creates the same login.
            string login = "user" + organization;
            int uid = NewUser(organization, login, site);
            // CheckLoginAvailability answers true for a login already in use, even in upper case,
            // and false after the user is deleted; a second user with that login is refused with
            // 409.
            Assert.True(m_users.CheckLoginAvailability(login.ToUpper()));
            Assert.Equal(409, m_server.Send("POST", "UserManagement/Users", "<User xmlns=\"http://schemas.datacontract.org/2004/07/QUASAREN.Platform.Objects\"><Login>" + login + "</Login><OrganizationUID>" + organization + "</OrganizationUID><Password>x</Password></User>").Item1);

            // Lower-case, partial terms match: "irstuser" is inside FirstName "First" plus the
            // login, and "clin" is inside the site name "Clinic". With "true" in the later
            // position, the same name search finds nothing.
            Assert.Single(m_users.GetUsers(organization.ToString(), null, null, null, null, "irstuser", null, null, "clin", "", null, null, null, "", null, null, 0, 0, null));
            Assert.Empty(m_users.GetUsers(organization.ToString(), null, null, null, null, "irstuser", null, null, null, null, null, null, null, null, null, "true", 0, 0, null));
            // Only LastName changes; the login read back is unchanged.
            m_users.UpdateUser(uid.ToString(), new UserPut { LastName = "Changed" });
            Assert.Equal("Changed", m_users.GetUser(uid.ToString()).LastName);
            Assert.Equal(login, m_users.GetUser(uid.ToString()).Login);

            m_users.DeleteUser(uid.ToString(), true);
            Assert.False(m_users.CheckLoginAvailability(login));
        }

        [Fact]
        public void GroupsAndTheirEnrollment()
        {
            int organization = NewOrganization("Groups" + Guid.NewGuid().ToString("N"));
            int ann = NewUser(organization, "ann" + organization), bob = NewUser(organization, "bob" + organization);
            // Authors has RoleUID 2 and Admins RoleUID 1. Updating the Admins description leaves
            // its RoleUID at 1.
            int authors = m_users.InsertGroup(new GroupPost { OrganizationUID = organization, Name = "Authors", RoleUID = 2 });
            int admins = m_users.InsertGroup(new GroupPost { OrganizationUID = organization, Name = "Admins", RoleUID = 1 });
            m_users.UpdateGroup(admins.ToString(), new GroupPut { Description = "The administrators" });
            Assert.Equal(1, m_users.GetGroup(admins.ToString()).RoleUID);

            // UpdateGroupEnrollment sets the members to ann, AddGroupEnrollment adds bob after
            // her, and DeleteGroupEnrollment then removes ann, leaving bob.
            m_users.UpdateGroupEnrollment(authors.ToString(), new[] { ann });
            m_users.AddGroupEnrollment(authors.ToString(), new[] { bob });
            Assert.Equal(new[] { ann, bob }, m_users.GetGroupEnrollment(authors.ToString(), 0, 0));
            m_users.DeleteGroupEnrollment(authors.ToString(), new[] { ann });
            Assert.Equal(new[] { bob }, m_users.GetGroupEnrollment(authors.ToString(), 0, 0));
            // With "2", the Authors RoleUID, in the fourth position, only bob is found, since ann
            // has left the group and Admins has no members yet.
            Assert.Single(m_users.GetUsers(organization.ToString(), null, null, "2", null, null, null, null, null, null, null, null, null, null, null, null, 0, 0, null));

            // Enrolls ann in both groups, numbering from the given 5 in list order, so Admins gets
            // 5 and Authors 6; the call answers the group UIDs in the order sent.
            Assert.Equal(new[] { admins, authors }, m_users.UpdateGroupEnrollmentForUser(ann.ToString(), 5, new[] { admins, authors }));
            var enrollment = m_users.GetGroupEnrollmentForUser(ann.ToString()).ToList();
            Assert.Equal(new[] { 5, 6 }, enrollment.Select(e => e.Sequence));
            Assert.Equal("Admins", enrollment[0].GroupName);
            // Filtering groups by ann's UID gives both groups she was just put in.
            Assert.Equal(2, m_users.GetGroups(organization.ToString(), null, ann.ToString(), null, null, null, 0, 0, null).Count);

            // Deleting Admins leaves only Authors in the organization.
            m_users.DeleteGroup(admins.ToString());
            Assert.Single(m_users.GetGroups(organization.ToString(), null, null, null, null, null, 0, 0, null));
        }

        [Fact]
        public void PartnersAreInsertedFoundUpdatedAndDeleted()
        {
            int uid = m_users.InsertPartner(new PartnerPost { Name = "Partner" });
            var partner = m_users.GetPartner(uid.ToString());
            // Each new partner gets a non-empty Guid, which the partner search below looks it up
            // by.
            Assert.NotEqual(Guid.Empty, partner.Guid);
            m_users.UpdatePartner(uid.ToString(), new PartnerPut { Name = "Renamed" });
            Assert.Equal("Renamed", m_users.GetPartners("", partner.Guid.ToString(), null, 0, 0).Single().Name);
            Assert.Contains(m_users.GetPartners("", "", null, 0, 0), p => p.UID == uid);
            m_users.DeletePartner(uid.ToString());
            Assert.Empty(m_users.GetPartners("", partner.Guid.ToString(), null, 0, 0));
        }

        [Fact]
        public void ProductsAndRolesAreSeeded()
        {
            // Expects the product "NMC" and, for GetRoles(1, 2), the two roles in this order.
            Assert.Contains(m_users.GetProducts(0, 0), p => p.Name == "NMC");
            var roles = m_users.GetRoles(1, 2);
            Assert.Equal(new[] { "NMCAdministrator", "DragonMedicalAuthor" }, roles.Select(r => r.Name));
        }

        [Fact]
        public void OrganizationSiteSearchCollapsesAnOrganizationsRows()
        {
            int organization = NewOrganization("Search" + Guid.NewGuid().ToString("N"));
            // Both sites share the words "Zebra Clinic", but the search for them answers a single
            // row for the organization; the NPI search gives one row.
            m_users.InsertSite(new SitePost { OrganizationUID = organization, Name = "Zebra Clinic East", NPI = "npi-" + organization });
            m_users.InsertSite(new SitePost { OrganizationUID = organization, Name = "Zebra Clinic West" });
            var rows = m_users.GetOrganizationSiteAll("", null, null, null, "zebra clinic", 0, 0);
            Assert.Equal(organization, rows.Single(r => r.OrganizationUID == organization).OrganizationUID);
            Assert.Single(m_users.GetOrganizationSiteAll("npi-" + organization, null, null, null, null, 0, 0));
            // City "springfield" and state "IL" find the organization even though the city was
            // stored as "Springfield".
            Assert.Contains(m_users.GetOrganizationSiteAll("", "springfield", "IL", null, null, 0, 0), r => r.OrganizationUID == organization);
        }
    }
}
