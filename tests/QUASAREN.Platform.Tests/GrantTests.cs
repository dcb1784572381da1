/*
 * Tests how grants and privileges decide what a user may see and do, by comparing an administrator
 * channel with a channel signed in as a fresh user. The constructor runs for each test and builds
 * a new organization, site, group and grant-less user, so grants added by one test don't reach
 * another. Grants name a target by object type and UID and a holder by user or by group, and
 * rights held by a group reach a user only once the user is enrolled in it. Two grant guids are
 * class constants matched against the server's definitions; a third is written where it is used.
 */
using System;
using System.Linq;
using QUASAREN.Platform.Objects;
using QUASAREN.Platform.Services;
using Xunit;

namespace QUASAREN.Platform.Tests
{
    [Collection("Server")]
    public class GrantTests
    {
        /// <summary>
        /// These guids must match the server's Modify and Delete grant definitions, which the first
        /// test lists by name in that order.
        /// </summary>
        private static readonly Guid Modify = new Guid("8a7c1e90-3b54-4d0e-9f1a-6c2b5d8e4f01");
        private static readonly Guid Delete = new Guid("8a7c1e90-3b54-4d0e-9f1a-6c2b5d8e4f02");
        private readonly Server m_server;
        private readonly IUserManagement m_users;
        private readonly int m_organization, m_site, m_group, m_user;
        private readonly IUserManagement m_asUser;

        /// <summary>
        /// An organization with a site and a group, and a user of it without grants.
        /// </summary>
        public GrantTests(Server server)
        {
            m_server = server;
            m_users = server.Channel<IUserManagement>("UserManagement");
            string name = "Grant" + Guid.NewGuid().ToString("N");
            m_organization = m_users.InsertOrganization(new OrganizationPost { Name = name, Email = name + "@example.org", Id = name });
            m_site = m_users.InsertSite(new SitePost { OrganizationUID = m_organization, Name = name });
            // RoleUID 6 is the role that the privilege test expects to map to ViewReports.
            m_group = m_users.InsertGroup(new GroupPost { OrganizationUID = m_organization, Name = name, RoleUID = 6 });
            m_user = m_users.InsertUser(new UserPost { OrganizationUID = m_organization, Login = name, Password = "Passw0rd!" });
            // A second channel authenticates as the new user, so checks through it reflect only
            // that user's grants.
            m_asUser = server.Channel<IUserManagement>("UserManagement", Server.Basic(name, "Passw0rd!"));
        }

        /// <summary>
        /// Holder fields left null mean the grant is not held by a user, or not by a group.
        /// </summary>
        private GrantPost Grant(Guid grant, ObjectType type, int uid, int? user = null, int? group = null)
        {
            return new GrantPost { GrantGuid = grant, ObjectType = type, ObjectUID = uid, UserUID = user, GroupUID = group };
        }

        [Fact]
        public void GrantsAreGivenListedAndRevoked()
        {
            Assert.Equal(new[] { "Modify", "Delete", "CreateUser" }, m_users.GetGrantDefinitions().Select(d => d.Name));
            // The Delete grant on the group is held by that same group, so it reaches the user
            // only after enrollment.
            m_users.InsertGrants(new[] { Grant(Modify, ObjectType.Site, m_site, m_user), Grant(Delete, ObjectType.Group, m_group, null, m_group) });

            // The administrator may revoke the grant, while the plain user may not.
            Assert.True(m_users.GetObjectGrants("Site", m_site.ToString(), 0, 0).Single().CanRevoke);
            Assert.False(m_asUser.GetObjectGrants("Group", m_group.ToString(), 0, 0).Single().CanRevoke);
            Assert.Equal(Modify, m_users.GetUserGrants(m_user.ToString(), 0, 0).Single().GrantGuid);
            Assert.Equal(Delete, m_users.GetGroupGrants(m_group.ToString(), 0, 0).Single().GrantGuid);
            Assert.Equal(3, m_users.GetGlobalGrants("", null, "1", 0, 0).Count);
            // The user holds Modify on the site directly but gets nothing from the group grant
            // until enrolled in the group.
            Assert.Single(m_asUser.GetMyGrants("Site", m_site.ToString(), 0, 0));
            Assert.Empty(m_asUser.GetMyGrants("Group", m_group.ToString(), 0, 0));
            m_users.AddGroupEnrollment(m_group.ToString(), new[] { m_user });
            Assert.Single(m_asUser.GetMyGrants("Group", m_group.ToString(), 0, 0));

            // A grant is deleted by posting the same target, grant and holder that created it.
            m_users.DeleteGrants(new[] { Grant(Delete, ObjectType.Group, m_group, null, m_group) });
            Assert.Empty(m_users.GetObjectGrants("Group", m_group.ToString(), 0, 0));
            // A grant posted with neither a user nor a group as holder is refused with 400.
            Assert.Equal(400, m_server.Send("POST", "UserManagement/Grants", "<ArrayOfGrant xmlns=\"http://schemas.datacontract.org/2004/07/QUASAREN.Platform.Objects\"><Grant><GrantGuid>" + Modify + "</GrantGuid><ObjectType>Site</ObjectType><ObjectUID>" + m_site + "</ObjectUID></Grant></ArrayOfGrant>").Item1);
        }

        [Fact]
        public void HasGrantGuidFiltersFollowTheCallersGrants()
        {
            m_users.InsertGrants(new[] { Grant(Modify, ObjectType.Site, m_site, m_user) });
            string modify = Modify.ToString();
            // Modify on the site alone is enough for the user to see the site and its organization
            // under the HasGrantGuid filter, but no group.
            Assert.Equal(new[] { m_organization }, m_asUser.GetOrganizations("", null, null, null, null, null, modify, null, 0, 0, null).Select(o => o.UID));
            Assert.Equal(new[] { m_site }, m_asUser.GetSites("", null, modify, 0, 0, null).Select(s => s.UID));
            Assert.Empty(m_asUser.GetGroups("", null, null, null, null, modify, 0, 0, null));
            // The administrator's answer for groups under the same filter still includes the new
            // group.
            Assert.Contains(m_users.GetGroups("", null, null, null, null, modify, 0, 0, null), g => g.UID == m_group);
        }

        [Fact]
        public void CanModifyAnswersFromTheObjectItsOrganizationGlobalOrAGroup()
        {
            Assert.False(m_asUser.GetCanModifySite(m_site.ToString()));
            Assert.False(m_asUser.GetCanDeleteGroup(m_group.ToString()));

            // Modify on the site allows only modifying that site: not the organization, and not
            // deleting the site.
            m_users.InsertGrants(new[] { Grant(Modify, ObjectType.Site, m_site, m_user) });
            Assert.True(m_asUser.GetCanModifySite(m_site.ToString()));
            Assert.False(m_asUser.GetCanModifyOrganization(m_organization.ToString()));
            Assert.False(m_asUser.GetCanDeleteSite(m_site.ToString()));

            // Delete on the organization also covers deleting its site and group, but gives no
            // Modify right on the group.
            m_users.InsertGrants(new[] { Grant(Delete, ObjectType.Organization, m_organization, m_user) });
            Assert.True(m_asUser.GetCanDeleteSite(m_site.ToString()));
            Assert.True(m_asUser.GetCanDeleteGroup(m_group.ToString()));
            Assert.True(m_asUser.GetCanDeleteOrganization(m_organization.ToString()));
            Assert.False(m_asUser.GetCanModifyGroup(m_group.ToString()));

            int other = m_users.InsertGroup(new GroupPost { OrganizationUID = m_organization, Name = "Holders", RoleUID = 20 });
            // The third guid is granted globally, held by the Holders group, and allows creating
            // users in groups only once the user joins Holders.
            m_users.InsertGrants(new[] { Grant(new Guid("8a7c1e90-3b54-4d0e-9f1a-6c2b5d8e4f03"), ObjectType.Global, 0, null, other) });
            Assert.False(m_asUser.GetCanCreateUserInGroup(m_group.ToString()));
            m_users.AddGroupEnrollment(other.ToString(), new[] { m_user });
            Assert.True(m_asUser.GetCanCreateUserInGroup(m_group.ToString()));
            Assert.True(m_users.GetCanModifyGroup(m_group.ToString()));
        }

        [Fact]
        public void PrivilegesComeFromDefinitionsGroupsAndRoles()
        {
            var nmc = m_users.GetProducts(0, 0).Single(p => p.Name == "NMC").Guid.ToString();
            // The NMC product has three privilege definitions, and the administrator holds all
            // three through GetMyPrivileges.
            Assert.Equal(3, m_users.GetPrivilegeDefinitions(nmc, null, 0, 0).Count);
            var reports = m_users.GetPrivilegeDefinitions("", "6", 0, 0).Single();
            Assert.Equal("ViewReports", reports.Name);
            Assert.Contains(m_users.GetRolePrivilegeMaps(0, 0), m => m.Role == 6 && m.PrivilegeDefinition == reports.ID);
            Assert.Equal(3, m_users.GetMyPrivileges(nmc, null, 0, 0).Count);

            var post = new PrivilegePost { PrivilegeGuid = reports.ID };
            // The same privilege is posted twice and both copies are kept, so the enrolled user
            // sees two rows.
            m_users.InsertPrivileges(m_group.ToString(), new[] { post, post });
            m_users.AddGroupEnrollment(m_group.ToString(), new[] { m_user });
            var mine = m_asUser.GetMyPrivileges("", reports.ID.ToString(), 0, 0);
            Assert.Equal(2, mine.Count);
            // Deleting by UID removes one copy; deleting by privilege guid then removes what
            // remains.
            m_users.DeletePrivileges(m_group.ToString(), new[] { new PrivilegePost { UID = mine[0].UID } });
            Assert.Single(m_users.GetGroupPrivileges(m_group.ToString(), 0, 0));
            m_users.DeletePrivileges(m_group.ToString(), new[] { post });
            Assert.Empty(m_users.GetGroupPrivileges(m_group.ToString(), 0, 0));
        }
    }
}
