/*
 * Create, read, update and delete for domains, authentication tokens, NTLM and token credentials,
 * and auto-provisioning rows, each on its own table through the Database helpers. The list methods
 * share one pattern: optional conditions in a Filter, ORDER BY UID so skip and take page a stable
 * order, then extra data attached to each row when Includes finds it in the include list.
 * ConfigureQUASARENWindowsServiceAccount links domains and credentials for the caller, first
 * making sure a domain row exists and then writing an NTLM credential in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform.Services
{
    /// <summary>
    /// IUserManagement: domains, authentication tokens, credentials and auto-provisioning.
    /// </summary>
    public partial class UserManagementSvc
    {
        private static bool Includes(string include, string what)
        {
            // include is a comma list, and each item is matched after trimming and without case.
            // So "users, Email" includes both Users and Email, while null includes nothing.
            return include != null && include.Split(',').Any(i => i.Trim().Equals(what, StringComparison.OrdinalIgnoreCase));
        }

        #region Domains

        /// <summary>
        /// With include Users, each domain's users: those with an NTLM credential in it.
        /// </summary>
        public List<Domain> GetDomains(string organizationUID, Int32 skip, Int32 take, string include)
        {
            var filter = new Filter().Add("OrganizationUID = @OrganizationUID", "OrganizationUID", Database.OptionalUID(organizationUID, "organizationUID"));
            var domains = Database.Query<Domain>("SELECT * FROM domain" + filter.Where + " ORDER BY UID" + filter.Page(skip, take), filter.Params);
            // Users are loaded with one query per domain on the page, and the domain object itself
            // supplies @UID.
            if (Includes(include, "Users"))
                foreach (var domain in domains)
                    domain.Users = Database.Query<User>("SELECT u.* FROM users u JOIN credentialntlm c ON c.UserUID = u.UID WHERE c.DomainUID = @UID ORDER BY u.UID", domain);
            return domains;
        }

        public Domain GetDomain(string domainUID)
        {
            return Database.Get<Domain>("domain", domainUID, "Domain");
        }

        public int InsertDomain(DomainPost d)
        {
            return Database.Insert("domain", Database.Values(d));
        }

        public void UpdateDomain(string domainUID, DomainPut d)
        {
            Database.Update("domain", Database.UID(domainUID, "domainUID"), Database.Values(d), "Domain " + domainUID);
        }

        public void DeleteDomain(string domainUID)
        {
            Database.Delete("domain", domainUID, "Domain");
        }

        #endregion

        #region Authentication tokens

        public List<AuthenticationToken> GetAuthenticationTokens(Int32 organizationUID, string tokenGuid, Int32 skip, Int32 take, string include)
        {
            var filter = new Filter()
                .Add("OrganizationUID = @OrganizationUID", "OrganizationUID", organizationUID == 0 ? null : (object)organizationUID)
                .Add("TokenGuid = @TokenGuid", "TokenGuid", Database.OptionalGuid(tokenGuid, "tokenGuid"));
            var tokens = Database.Query<AuthenticationToken>("SELECT * FROM authenticationtoken" + filter.Where + " ORDER BY UID" + filter.Page(skip, take), filter.Params);
            foreach (var token in tokens)
            {
                // Email is cleared unless asked for, so it leaves the service only with include
                // Email.
                if (!Includes(include, "Email"))
                    token.Email = null;
                // A token without a DomainUID gets no Domain even when one is asked for. Each
                // token that has one costs a GetDomain lookup.
                if (Includes(include, "Domain") && token.DomainUID.HasValue)
                    token.Domain = GetDomain(token.DomainUID.ToString());
            }
            return tokens;
        }

        public AuthenticationToken GetAuthenticationToken(string AuthenticationTokenUID)
        {
            return Database.Get<AuthenticationToken>("authenticationtoken", AuthenticationTokenUID, "Authentication token");
        }

        /// <summary>
        /// The token of the caller's organization that was made for Speech: the one named Speech.
        /// </summary>
        public AuthenticationToken GetSASAuthenticationToken()
        {
            // The parameters come from the caller, so only its OrganizationUID picks the token.
            // ORDER BY UID puts the lowest UID first when several tokens are named Speech.
            return Database.Single<AuthenticationToken>("SELECT * FROM authenticationtoken WHERE OrganizationUID = @OrganizationUID AND Name = 'Speech' ORDER BY UID",
                AuthenticationSvc.Caller, "The Speech authentication token");
        }

        public int InsertAuthenticationToken(AuthenticationTokenPost t)
        {
            var values = Database.Values(t);
            // TokenGuid is always generated here, replacing whatever Values(t) holds under that
            // key.
            values["TokenGuid"] = Guid.NewGuid();
            return Database.Insert("authenticationtoken", values);
        }

        public void UpdateAuthenticationToken(string AuthenticationTokenUID, AuthenticationTokenPut t)
        {
            Database.Update("authenticationtoken", Database.UID(AuthenticationTokenUID, "AuthenticationTokenUID"), Database.Values(t), "Authentication token " + AuthenticationTokenUID);
        }

        public void DeleteAuthenticationToken(string AuthenticationTokenUID)
        {
            Database.Delete("authenticationtoken", AuthenticationTokenUID, "Authentication token");
        }

        #endregion

        #region Credentials

        public CredentialCollection GetCredentials(Int32 userUID)
        {
            // GetUser resolves the user first, and the UID it answers then drives both credential
            // queries.
            var user = new { UID = GetUser(userUID.ToString()).UID };
            return new CredentialCollection
            {
                NTLMCredentials = Database.Query<CredentialNTLM>("SELECT * FROM credentialntlm WHERE UserUID = @UID ORDER BY UID", user),
                TokenCredentials = Database.Query<CredentialToken>("SELECT * FROM credentialtoken WHERE UserUID = @UID ORDER BY UID", user)
            };
        }

        public CredentialNTLM GetCredentialNTLM(string CredentialNTLMUID)
        {
            return Database.Get<CredentialNTLM>("credentialntlm", CredentialNTLMUID, "Credential");
        }

        public CredentialToken GetCredentialToken(string CredentialTokenUID)
        {
            return Database.Get<CredentialToken>("credentialtoken", CredentialTokenUID, "Credential");
        }

        public Int32 InsertCredentialNTLM(CredentialNTLMPost c)
        {
            return Database.Insert("credentialntlm", Database.Values(c));
        }

        public Int32 InsertCredentialToken(CredentialTokenPost c)
        {
            return Database.Insert("credentialtoken", Database.Values(c));
        }

        public void SaveCredentialNTLM(string CredentialNTLMUID, CredentialNTLMPut c)
        {
            Database.Update("credentialntlm", Database.UID(CredentialNTLMUID, "CredentialNTLMUID"), Database.Values(c), "Credential " + CredentialNTLMUID);
        }

        public void SaveCredentialToken(string CredentialTokenUID, CredentialTokenPut c)
        {
            Database.Update("credentialtoken", Database.UID(CredentialTokenUID, "CredentialTokenUID"), Database.Values(c), "Credential " + CredentialTokenUID);
        }

        public void DeleteCredentialNTLM(string CredentialNTLMUID)
        {
            Database.Delete("credentialntlm", CredentialNTLMUID, "Credential");
        }

        public void DeleteCredentialToken(string CredentialTokenUID)
        {
            Database.Delete("credentialtoken", CredentialTokenUID, "Credential");
        }

        /// <summary>
        /// An NTLM credential for the caller: this node's account in its domain, which is made a
        /// domain of the caller's organization when it is not one yet.
        /// </summary>
        public void ConfigureQUASARENWindowsServiceAccount()
        {
            var caller = AuthenticationSvc.Caller;
            // Environment supplies the domain and name of the account this process runs under.
            var account = new { caller.OrganizationUID, caller.UserUID, Domain = Environment.UserDomainName, Username = Environment.UserName };
            // The domain must exist before the next statement selects its UID; DO NOTHING keeps an
            // existing row as it is.
            Database.Execute("INSERT INTO domain (OrganizationUID, Name) VALUES (@OrganizationUID, @Domain) ON CONFLICT DO NOTHING", account);
            // When that account already has a credential in the domain, matched on username
            // without case, the credential is moved to the caller instead of being duplicated.
            Database.Execute("INSERT INTO credentialntlm (UserUID, DomainUID, Username) SELECT @UserUID, UID, @Username FROM domain " +
                "WHERE OrganizationUID = @OrganizationUID AND Name = @Domain ON CONFLICT (DomainUID, lower(Username)) DO UPDATE SET UserUID = @UserUID", account);
        }

        #endregion

        #region Auto-provisioning

        public List<AutoProvisioning> GetAutoProvisionings(string organizationUID, string productGuid, Int32 skip, Int32 take)
        {
            var filter = new Filter()
                .Add("OrganizationUID = @OrganizationUID", "OrganizationUID", Database.OptionalUID(organizationUID, "organizationUID"))
                .Add("ProductGuid = @ProductGuid", "ProductGuid", Database.OptionalGuid(productGuid, "productGuid"));
            return Database.Query<AutoProvisioning>("SELECT * FROM autoprovisioning" + filter.Where + " ORDER BY UID" + filter.Page(skip, take), filter.Params);
        }

        /// <summary>
        /// Answers -1 when the organization has one for the product already.
        /// </summary>
        public int InsertAutoProvisioning(AutoProvisioningPost ap)
        {
            // On a duplicate, ON CONFLICT DO NOTHING returns no row, so FirstOrDefault gives null,
            // which becomes -1.
            return Database.Query<int?>("INSERT INTO autoprovisioning (OrganizationUID, ProductGuid, GroupUID) VALUES (@OrganizationUID, @ProductGuid, @GroupUID) " +
                "ON CONFLICT DO NOTHING RETURNING UID", ap).FirstOrDefault() ?? -1;
        }

        public void UpdateAutoProvisioning(string AutoProvisioningUID, AutoProvisioningPut ap)
        {
            Database.Update("autoprovisioning", Database.UID(AutoProvisioningUID, "AutoProvisioningUID"), Database.Values(ap), "Auto-provisioning " + AutoProvisioningUID);
        }

        public void DeleteAutoProvisioning(string AutoProvisioningUID)
        {
            Database.Delete("autoprovisioning", AutoProvisioningUID, "Auto-provisioning");
        }

        #endregion
    }
}
