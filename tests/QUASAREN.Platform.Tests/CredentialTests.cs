using System;
using System.Linq;
using QUASAREN.Platform.Objects;
using QUASAREN.Platform.Services;
using Xunit;

namespace QUASAREN.Platform.Tests
{
    [Collection("Server")]
    public class CredentialTests
    {
        private readonly Server m_server;
        private readonly IUserManagement m_users;
        private readonly int m_organization, m_user;
        private readonly string m_login;

        public CredentialTests(Server server)
        {
            m_server = server;
            m_users = server.Channel<IUserManagement>("UserManagement");
            m_login = "Cred" + Guid.NewGuid().ToString("N");
            m_organization = m_users.InsertOrganization(new OrganizationPost { Name = m_login, Email = m_login + "@example.org", Id = m_login });
            m_user = m_users.InsertUser(new UserPost { OrganizationUID = m_organization, Login = m_login, Password = "Passw0rd!" });
        }

        private SessionInfo Trusted(string authorization)
        {
            return m_server.Channel<ITrustedAuthentication>("TrustedAuthentication", authorization).ValidateCredentials("kiosk", null);
        }

        [Fact]
        public void DomainsAndTheirUsers()
        {
            int domain = m_users.InsertDomain(new DomainPost { OrganizationUID = m_organization, Name = "CORP" });
            m_users.UpdateDomain(domain.ToString(), new DomainPut { Name = "CORP2" });
            Assert.Equal("CORP2", m_users.GetDomain(domain.ToString()).Name);
            m_users.InsertCredentialNTLM(new CredentialNTLMPost { UserUID = m_user, DomainUID = domain, Username = "jdoe" });
            // The "Users" include fills each domain's Users; an empty include leaves it null.
            Assert.Equal(m_login, m_users.GetDomains(m_organization.ToString(), 0, 0, "Users").Single().Users.Single().Login);
            Assert.Null(m_users.GetDomains(m_organization.ToString(), 0, 0, "").Single().Users);
            m_users.DeleteDomain(domain.ToString());
            Assert.Empty(m_users.GetDomains(m_organization.ToString(), 0, 0, ""));
        }

        [Fact]
        public void AuthenticationTokensOfAnOrganization()
        {
            int domain = m_users.InsertDomain(new DomainPost { OrganizationUID = m_organization, Name = "CORP" });
            int uid = m_users.InsertAuthenticationToken(new AuthenticationTokenPost { OrganizationUID = m_organization, Name = "App", Email = "app@example.org", DomainUID = domain });
            var token = m_users.GetAuthenticationToken(uid.ToString());
            // The "Email,Domain" include fills both Email and Domain; without it Email stays null.
            var listed = m_users.GetAuthenticationTokens(m_organization, token.TokenGuid.ToString(), 0, 0, "Email,Domain").Single();
            Assert.Equal("app@example.org", listed.Email);
            Assert.Equal("CORP", listed.Domain.Name);
            Assert.Null(m_users.GetAuthenticationTokens(m_organization, "", 0, 0, "").Single().Email);
            // The authToken filter finds the organization that owns the token.
            Assert.Equal(m_organization, m_users.GetOrganizations("", null, null, null, null, null, null, token.TokenGuid.ToString(), 0, 0, null).Single().UID);

            m_users.UpdateAuthenticationToken(uid.ToString(), new AuthenticationTokenPut { Name = "Speech" });
            // The SAS token is looked up for the signed-in caller's organization; once the token
            // is deleted, the same lookup answers 404.
            var sas = m_server.Channel<IUserManagement>("UserManagement", Server.Basic(m_login, "Passw0rd!")).GetSASAuthenticationToken();
            Assert.Equal(token.TokenGuid, sas.TokenGuid);
            m_users.DeleteAuthenticationToken(uid.ToString());
            Assert.Equal(404, m_server.Send("GET", "UserManagement/SASAuthenticationToken", null, Server.Basic(m_login, "Passw0rd!")).Item1);
        }

        [Fact]
        public void CredentialsSignTheirUserInThroughTrustedAuthentication()
        {
            int domain = m_users.InsertDomain(new DomainPost { OrganizationUID = m_organization, Name = "CORP" });
            int ntlm = m_users.InsertCredentialNTLM(new CredentialNTLMPost { UserUID = m_user, DomainUID = domain, Username = "jdoe" });
            int token = m_users.InsertCredentialToken(new CredentialTokenPost { UserUID = m_user, Token = "tok-" + m_login });
            var all = m_users.GetCredentials(m_user);
            Assert.Equal(ntlm, all.NTLMCredentials.Single().UID);
            Assert.Equal(token, all.TokenCredentials.Single().UID);

            // Domain and username match regardless of case: "corp\JDOE" finds domain CORP and
            // username jdoe.
            var session = Trusted("NTLM corp\\JDOE");
            Assert.Equal(m_login, session.Login);
            Assert.Equal("kiosk", session.Location);
            Assert.Equal(m_user, Trusted("Token tok-" + m_login).UserUID);

            m_users.SaveCredentialNTLM(ntlm.ToString(), new CredentialNTLMPut { Username = "john" });
            m_users.SaveCredentialToken(token.ToString(), new CredentialTokenPut { Token = "new-" + m_login });
            Assert.Equal("john", m_users.GetCredentialNTLM(ntlm.ToString()).Username);
            Assert.Equal("new-" + m_login, m_users.GetCredentialToken(token.ToString()).Token);
            // After the rename, the old username no longer signs in.
            Assert.Equal(401, m_server.Send("GET", "TrustedAuthentication/ValidateCredentials?location=x", null, "NTLM CORP\\jdoe").Item1);

            m_users.DeleteCredentialNTLM(ntlm.ToString());
            m_users.DeleteCredentialToken(token.ToString());
            // A deleted token credential no longer signs in.
            Assert.Equal(401, m_server.Send("GET", "TrustedAuthentication/ValidateCredentials?location=x", null, "Token new-" + m_login).Item1);
            Assert.Empty(m_users.GetCredentials(m_user).NTLMCredentials);
        }

        [Fact]
        public void TheServiceAccountIsTheCallersNTLMCredential()
        {
            // Called as the user, it records the process's own Windows user and domain as that
            // user's NTLM credential.
            m_server.Channel<IUserManagement>("UserManagement", Server.Basic(m_login, "Passw0rd!")).ConfigureQUASARENWindowsServiceAccount();
            var credential = m_users.GetCredentials(m_user).NTLMCredentials.Single();
            Assert.Equal(Environment.UserName, credential.Username);
            Assert.Equal(Environment.UserDomainName, m_users.GetDomain(credential.DomainUID.ToString()).Name);
        }

        [Fact]
        public void AutoProvisioningOfAnOrganization()
        {
            int group = m_users.InsertGroup(new GroupPost { OrganizationUID = m_organization, Name = "New", RoleUID = 20 });
            int other = m_users.InsertGroup(new GroupPost { OrganizationUID = m_organization, Name = "Other", RoleUID = 20 });
            var product = m_users.GetProducts(0, 0).First().Guid;
            var post = new AutoProvisioningPost { OrganizationUID = m_organization, ProductGuid = product, GroupUID = group };
            int uid = m_users.InsertAutoProvisioning(post);
            // Posting the same organization, product and group again returns -1 instead of a
            // second UID.
            Assert.Equal(-1, m_users.InsertAutoProvisioning(post));
            m_users.UpdateAutoProvisioning(uid.ToString(), new AutoProvisioningPut { GroupUID = other });
            Assert.Equal(other, m_users.GetAutoProvisionings(m_organization.ToString(), product.ToString(), 0, 0).Single().GroupUID);
            m_users.DeleteAutoProvisioning(uid.ToString());
            // An empty product filter lists every auto-provisioning of the organization, which is
            // now none.
            Assert.Empty(m_users.GetAutoProvisionings(m_organization.ToString(), "", 0, 0));
        }
    }
}
