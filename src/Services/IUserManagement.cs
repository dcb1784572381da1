using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ComponentModel;

using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform.Services
{
    /// <summary>
    /// This is the service contract of the user management service.
    /// </summary>
    [ServiceContract]
    public interface IUserManagement
    {
        /// <summary>
        /// Retrieves the auto-provisioning data for an Organization.
        /// </summary>
        /// <param name="organizationUID">The UID for the Organization</param>
        /// <param name="skip">Number of records to skip</param>
        /// <param name="take">Max number of recordes to return</param>
        /// <returns>The Auto-Provisioning data</returns>
        [Description("Retrieves the auto-provisioning data for an Organization.")]
        [OperationContract]
        [WebGet(UriTemplate = "AutoProvisionings?organizationUID={organizationUID}&productGuid={productGuid}&skip={skip}&take={take}")]
        List<AutoProvisioning> GetAutoProvisionings(string organizationUID, string productGuid, Int32 skip, Int32 take);

        /// <summary>
        /// Inserts the auto-provisioning data for an Organization.
        /// </summary>
        /// <param name="ap">The auto-provisioning record</param>
        /// <returns>UID of the record inserted (or -1 if no record is inserted)</returns>
        [Description("Inserts the auto-provisioning data for an Organization.")]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "AutoProvisionings")]
        int InsertAutoProvisioning(AutoProvisioningPost ap);

        /// <summary>
        /// Updates the auto-provisioning data for an Organization.
        /// </summary>
        /// <param name="AutoProvisioningUID">The auto-provisioning UID</param>
        /// <param name="ap">The auto-provisioning record</param>
        [Description("Updates the auto-provisioning data for an Organization.")]
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "AutoProvisionings/{AutoProvisioningUID}")]
        void UpdateAutoProvisioning(string AutoProvisioningUID, AutoProvisioningPut ap);

        /// <summary>
        /// Deletes the auto-provisioning data for an Organization.
        /// </summary>
        /// <param name="AutoProvisioningUID">The auto-provisioning UID</param>
        [Description("Deletes the auto-provisioning data for an Organization.")]
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "AutoProvisionings/{AutoProvisioningUID}")]
        void DeleteAutoProvisioning(string AutoProvisioningUID);

        /// <summary>
        /// Retrieve the authentication tokens for an Organization.
        /// </summary>
        /// <param name="organizationUID">The UID for the Organization</param>
        /// <param name="skip">Number of records to skip</param>
        /// <param name="take">Max number of records to return</param>
        /// <param name="include">Email,Domain</param>
        [Description("Retrieve the authentication tokens for an Organization.")]
        [OperationContract]
        [WebGet(UriTemplate = "AuthenticationTokens?OrganizationUID={organizationUID}&tokenGuid={tokenGuid}&skip={skip}&take={take}&include={include}")]
        List<AuthenticationToken> GetAuthenticationTokens(Int32 organizationUID, string tokenGuid, Int32 skip, Int32 take, string include);

        /// <summary>
        /// Retrieve a single authentication token.
        /// </summary>
        [Description("Retrieve a single authentication token.")]
        [OperationContract]
        [WebGet(UriTemplate = "AuthenticationTokens/{AuthenticationTokenUID}")]
        AuthenticationToken GetAuthenticationToken(string AuthenticationTokenUID);

        /// <summary>
        /// Retrieve the single authentication token that was created for Speech.
        /// </summary>
        [Description("Retrieve the single authentication token that was created for Speech.")]
        [OperationContract]
        [WebGet(UriTemplate = "SASAuthenticationToken")]
        AuthenticationToken GetSASAuthenticationToken();

        /// <summary>
        /// Inserts an authentication token from the request body and returns the UID of the new
        /// token. It uses the same "AuthenticationTokens" path as GetAuthenticationTokens, and WCF
        /// tells the two apart only by the HTTP method (POST here, GET there). Changing the method
        /// or the template on either one can make the two routes collide. The result is an int. The
        /// UID passed to the single-token operations is a string because UriTemplate path-segment
        /// variables must be bound to string parameters.
        /// </summary>
        [Description("Insert an authentication token.")]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "AuthenticationTokens")]
        int InsertAuthenticationToken(AuthenticationTokenPost t);

        /// <summary>
        /// Updates the authentication token named in the path with the AuthenticationTokenPut body.
        /// This template is the same as the one on GetAuthenticationToken and
        /// DeleteAuthenticationToken, so PUT is the only thing that routes a request here. The
        /// {AuthenticationTokenUID} variable binds to the parameter of the same name. It stays a
        /// string because it is a path segment, so any conversion to a number has to happen in the
        /// implementation.
        /// </summary>
        [Description("Update an authentication token.")]
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "AuthenticationTokens/{AuthenticationTokenUID}")]
        void UpdateAuthenticationToken(string AuthenticationTokenUID, AuthenticationTokenPut t);

        /// <summary>
        /// Deletes the authentication token named in the path. The request carries no body, so the
        /// token is identified only by the path segment. It shares its template with the GET and
        /// PUT operations for a single token, and only the HTTP method separates them.
        /// </summary>
        [Description("Delete an authentication token.")]
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "AuthenticationTokens/{AuthenticationTokenUID}")]
        void DeleteAuthenticationToken(string AuthenticationTokenUID);




        /// <summary>
        /// Get the credentials collection for a user.
        /// </summary>
        /// <param name="userUID">The user's UID</param>
        /// <returns>A collection of credentials</returns>
        [Description("Get the credentials collection for a user.")]
        [OperationContract]
        [WebGet(UriTemplate = "Credentials?userUID={userUID}")]
        QUASAREN.Platform.Objects.CredentialCollection GetCredentials(Int32 userUID);

        /// <summary>
        /// Get a single NTLM credential.
        /// </summary>
        /// <param name="CredentialNTLMUID">UID of the credentialNTLM</param>
        /// <returns>A credential object</returns>
        [Description("Get a single NTLM credential.")]
        [OperationContract]
        [WebGet(UriTemplate = "CredentialNTLMs/{CredentialNTLMUID}")]
        QUASAREN.Platform.Objects.CredentialNTLM GetCredentialNTLM(string CredentialNTLMUID);

        /// <summary>
        /// Get a single token credential.
        /// </summary>
        /// <param name="CredentialTokenUID">UID of the credentialToken</param>
        /// <returns>A credential object</returns>
        [Description("Get a single token credential.")]
        [OperationContract]
        [WebGet(UriTemplate = "CredentialTokens/{CredentialTokenUID}")]
        QUASAREN.Platform.Objects.CredentialToken GetCredentialToken(string CredentialTokenUID);

        /// <summary>
        /// Insert a new NTLM credential.
        /// </summary>
        /// <param name="c">the new credential</param>
        /// <returns>A UID for the credential</returns>
        [Description("Insert a new NTLM credential.")]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "CredentialNTLMs")]
        Int32 InsertCredentialNTLM(QUASAREN.Platform.Objects.CredentialNTLMPost c);

        /// <summary>
        /// Insert a new token credential.
        /// </summary>
        /// <param name="c">the new credential</param>
        /// <returns>A UID for the credential</returns>
        [Description("Insert a new token credential.")]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "CredentialTokens")]
        Int32 InsertCredentialToken(QUASAREN.Platform.Objects.CredentialTokenPost c);

        /// <summary>
        /// Update a NTLM credential.
        /// </summary>
        /// <param name="CredentialNTLMUID">The credential UID</param>
        /// <param name="c">The new credential</param>
        [Description("Update a NTLM credential.")]
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "CredentialNTLMs/{CredentialNTLMUID}")]
        void SaveCredentialNTLM(string CredentialNTLMUID, QUASAREN.Platform.Objects.CredentialNTLMPut c);

        /// <summary>
        /// Update a token credential.
        /// </summary>
        /// <param name="CredentialTokenUID">The credential UID</param>
        /// <param name="c">The new credential</param>
        [Description("Update a token credential.")]
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "CredentialTokens/{CredentialTokenUID}")]
        void SaveCredentialToken(string CredentialTokenUID, QUASAREN.Platform.Objects.CredentialTokenPut c);

        /// <summary>
        /// Delete a NTLM credential.
        /// </summary>
        /// <param name="CredentialNTLMUID">The credential UID</param>
        [Description("Delete a NTLM credential.")]
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "CredentialNTLMs/{CredentialNTLMUID}")]
        void DeleteCredentialNTLM(string CredentialNTLMUID);

        /// <summary>
        /// Delete a token credential.
        /// </summary>
        /// <param name="CredentialTokenUID">The credential UID</param>
        [Description("Delete a token credential.")]
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "CredentialTokens/{CredentialTokenUID}")]
        void DeleteCredentialToken(string CredentialTokenUID);



        /// <summary>
        /// Get the the domains defined for an organization.
        /// </summary>
        /// <param name="organizationUID">UID of the organization</param>
        /// <param name="skip">Number of records to skip</param>
        /// <param name="take">Max number of records to return</param>
        /// <param name="include">Users</param>
        [Description("Get the the domains defined for an organization.")]
        [OperationContract]
        [WebGet(UriTemplate = "Domains?OrganizationUID={organizationUID}&skip={skip}&take={take}&include={include}")]
        List<Domain> GetDomains(string organizationUID, Int32 skip, Int32 take, string include);

        /// <summary>
        /// Get a domain.
        /// </summary>
        [Description("Get a domain.")]
        [OperationContract]
        [WebGet(UriTemplate = "Domains/{domainUID}")]
        Domain GetDomain(string domainUID);

        /// <summary>
        /// Insert a domain.
        /// </summary>
        [Description("Insert a domain.")]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Domains")]
        int InsertDomain(DomainPost d);

        /// <summary>
        /// Update a domain.
        /// </summary>
        [Description("Update a domain.")]
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "Domains/{domainUID}")]
        void UpdateDomain(string domainUID, DomainPut d);

        /// <summary>
        /// Delete a domain.
        /// </summary>
        [Description("Delete a domain.")]
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "Domains/{domainUID}")]
        void DeleteDomain(string domainUID);


        #region Group Services
        /// <summary>
        /// Returns a collection of all visible groups, optionally filtered by criteria specified in the parameters of the request.
        /// </summary>
        /// <param name="organizationUID">The UID of the organization for which to search.  If ommitted, no organization filter will be applied.</param>
        /// <param name="siteUID">A site UID for the search.  All groups that contain a member from this site will be returned.</param>
        /// <param name="name">A wildcard name search.  Use % for wildcard.</param>
        /// <param name="userUID">A UID of a user for which to search.  The search will return all groups that this user belongs to.</param>
        /// <param name="roleUID">A role UID.  The search will return all groups that grant this role to its members.</param>
        /// <param name="hasGrantGuid">Specifies the grant guid that all returned records must have.</param>
        /// <param name="skip">The number of records to skip</param>
        /// <param name="take">The number of records to return.</param>
        /// <returns>A collection of group records.</returns>
        [Description("Returns a collection of all visible groups, optionally filtered by criteria specified in the parameters of the request.")]
        [OperationContract]
        [WebGet(UriTemplate = "Groups?organizationUID={organizationUID}&siteUID={siteUID}&userUID={userUID}&name={name}&roleUID={roleUID}&hasGrantGuid={hasGrantGuid}&skip={skip}&take={take}&include={include}")]
        List<Group> GetGroups(string organizationUID, string siteUID, string userUID, string name, string roleUID, string hasGrantGuid, Int32 skip, Int32 take, string include);

        /// <summary>
        /// Inserts a new group.
        /// </summary>
        /// <param name="groupPostDTO">The group to insert</param>
        /// <returns>The UID of the new group</returns>
        [Description("Inserts a new group.")]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Groups")]
        Int32 InsertGroup(GroupPost groupPostDTO);

        /// <summary>
        /// Updates an existing group.
        /// </summary>
        /// <param name="GroupUID">The UID of the group to update</param>
        /// <param name="g">The group data to update</param>
        [Description("Updates an existing group.")]
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "Groups/{GroupUID}")]
        void UpdateGroup(string GroupUID, GroupPut g);

        /// <summary>
        /// Deletes an existing group.
        /// </summary>
        /// <param name="GroupUID">The UID of the group to delete</param>
        [Description("Deletes an existing group.")]
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "Groups/{GroupUID}")]
        void DeleteGroup(string GroupUID);

        /// <summary>
        /// Retrieves an existing group by UID.
        /// </summary>
        /// <returns>The group to retrieve</returns>
        [Description("Retrieves an existing group by UID.")]
        [OperationContract]
        [WebGet(UriTemplate = "Groups/{GroupUID}")]
        Group GetGroup(string GroupUID);

        /// <summary>
        /// Returns whether the calling user has the authority to Modify the requested group.
        /// </summary>
        /// <param name="GroupUID">The UID of the group</param>
        /// <returns>True or false</returns>
        [Description("Returns whether the calling user has the authority to Modify the requested group.")]
        [OperationContract]
        [WebGet(UriTemplate = "Groups/{GroupUID}/CanModify")]
        bool GetCanModifyGroup(string GroupUID);

        /// <summary>
        /// Returns whether the calling user has the authority to delete the requested group.
        /// </summary>
        /// <param name="GroupUID">The UID of the group</param>
        /// <returns>True or false</returns>
        [Description("Returns whether the calling user has the authority to delete the requested group.")]
        [OperationContract]
        [WebGet(UriTemplate = "Groups/{GroupUID}/CanDelete")]
        bool GetCanDeleteGroup(string GroupUID);

        /// <summary>
        /// Returns whether the calling user has the authority to create/enroll users in the requested group.
        /// </summary>
        /// <param name="GroupUID">The UID of the group</param>
        /// <returns>True or false</returns>
        [Description("Returns whether the calling user has the authority to create/enroll users in the requested group.")]
        [OperationContract]
        [WebGet(UriTemplate = "Groups/{GroupUID}/CanCreateUser")]
        bool GetCanCreateUserInGroup(string GroupUID);

        /// <summary>
        /// Retrieves the list of uids of users enrolled in the specified group.
        /// </summary>
        /// <param name="GroupUID">The group UID</param>
        /// <param name="skip">Records to skip</param>
        /// <param name="take">Records to take</param>
        [Description("Retrieves the list of uids of users enrolled in the specified group.")]
        [OperationContract]
        [WebGet(UriTemplate = "Groups/{GroupUID}/Enrollment?skip={skip}&take={take}")]
        List<int> GetGroupEnrollment(string GroupUID, Int32 skip, Int32 take);

        /// <summary>
        /// Replaces the enrollment of a group with the passed list of user UIDs.
        /// </summary>
        /// <param name="GroupUID">The UID of the group to enroll in.</param>
        /// <param name="userUIDs">The list of user UIDs to enroll.</param>
        [Description("Replaces the enrollment of a group with the passed list of user UIDs.")]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Groups/{GroupUID}/Enrollment")]
        void UpdateGroupEnrollment(string GroupUID, IEnumerable<int> userUIDs);

        /// <summary>
        /// Adds to the enrollment of a group with the passed list of user UIDs.
        /// </summary>
        /// <param name="GroupUID">The UID of the group to enroll in.</param>
        /// <param name="userUIDs">The list of user UIDs to enroll.</param>
        [Description("Adds to the enrollment of a group with the passed list of user UIDs.")]
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "Groups/{GroupUID}/Enrollment")]
        void AddGroupEnrollment(string GroupUID, IEnumerable<int> userUIDs);

        /// <summary>
        /// Removes from the enrollment of a group with the passed list of user UIDs.
        /// </summary>
        /// <param name="GroupUID">The UID of the group to remove.</param>
        /// <param name="userUIDs">The list of user UIDs to remove.</param>
        [Description("Removes from the enrollment of a group with the passed list of user UIDs.")]
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "Groups/{GroupUID}/Enrollment")]
        void DeleteGroupEnrollment(string GroupUID, IEnumerable<int> userUIDs);
        #endregion

        #region LicenseKey Service
        /// <summary>
        /// Creates a License Key for the specified parameters
        /// </summary>
        /// <param name="productGuid">Product Guid</param>
        /// <param name="partnerGuid">Partner Guid</param>
        /// <param name="licenseTypeGuid">License Type Guid</param>
        /// <param name="organizationId">Organization Id</param>
        /// <param name="count">Count of licenses</param>
        /// <param name="mode">Entity Mode</param>
        /// <param name="expirationDate">Expiration Date</param>
        [Description("Creates a License Key for the specified parameters")]
        [WebInvoke(Method = "GET", UriTemplate = "LicenseKey/{productGuid}/{partnerGuid}/{licenseTypeGuid}?organizationId={organizationId}&count={count}&mode={mode}&expirationDate={expirationDate}")]
        [OperationContract]
        string GetLicenseKey(string productGuid, string partnerGuid, string licenseTypeGuid, string organizationId, int count, int mode, DateTime expirationDate);

        /// <summary>
        /// Returns the license key disposition for a license key
        /// </summary>
        /// <param name="licenseKey">License Key</param>
        [Description("Returns the license key disposition for a license key")]
        [WebInvoke(Method = "GET", UriTemplate = "LicenseKeyDispositions?licenseKey={licenseKey}")]
        [OperationContract]
        LicenseKeyDisposition GetLicenseKeyDisposition(string licenseKey);

        /// <summary>
        /// Import (insert) the licenses in the License Key Disposition
        /// </summary>
        /// <param name="licenseKeyDisposition">License Key Disposition</param>
        [Description("Import (insert) the licenses in the License Key Disposition")]
        [WebInvoke(Method = "POST", UriTemplate = "LicenseKeyDispositions")]
        [OperationContract]
        void ImportLicenseKeyWithDisposition(LicenseKeyDisposition licenseKeyDisposition);
        
        #endregion

        #region Licenses

        #region License

        /// <summary>
        /// Retrieve the list of all visible licenses for an organization.
        /// </summary>
        /// <param name="organizationUID">The UID of the organization to search for licenses in.</param>
        /// <param name="skip">The number of licenses to skip</param>
        /// <param name="take">The max number of licenses to return</param>
        /// <returns>A list of licenses</returns>
        [Description("Retrieve the list of all visible licenses for an organization.")]
        [WebGet(UriTemplate = "Licenses?organizationUID={organizationUID}&skip={skip}&take={take}")]
        [OperationContract]
        List<License> GetLicenses(int organizationUID, int skip, int take);

        /// <summary>
        /// Retrieve the license by UID.
        /// </summary>
        /// <param name="LicenseUID">The UID of the license to retrieve</param>
        /// <returns>A license</returns>
        [Description("Retrieve the license by UID.")]
        [WebGet(UriTemplate = "Licenses/{LicenseUID}")]
        [OperationContract]
        License GetLicense(string LicenseUID);

        /// <summary>
        /// Delete a license.
        /// </summary>
        /// <param name="LicenseUID">The UID of the license to delete</param>
        [Description("Delete a license.")]
        [WebInvoke(Method = "DELETE", UriTemplate = "Licenses/{LicenseUID}")]
        [OperationContract]
        void DeleteLicense(string LicenseUID);

        /// <summary>
        /// Delete all licenses that match the parameters passed in.
        /// </summary>
        /// <param name="organizationUID">The UID of the organization to search for licenses in.</param>
        /// <param name="licenseTypeGuid">The license type guid for the licenses you want to delete</param>
        /// <param name="entityMode">The entity mode for the licenses you want to delete</param>
        /// <param name="partnerGuid">The partner for the licenses you want to delete</param>
        [Description("Delete all licenses that match the parameters passed in.")]
        [WebInvoke(Method = "DELETE", UriTemplate = "Licenses?licenseTypeGuid={licenseTypeGuid}&entityMode={entityMode}&partnerGuid={partnerGuid}&organizationUID={organizationUID}")]
        [OperationContract]
        void DeleteLicenseNMC(string licenseTypeGuid, string entityMode, string partnerGuid, string organizationUID);

        #endregion

        #region License Summary
        /// <summary>
        /// Get a summary of all licenses for an Organization.
        /// </summary>
        [Description("Get a summary of all licenses for an Organization.")]
        [WebGet(UriTemplate = "LicenseSummaries?organizationUID={organizationUID}&licenseType={licenseType}&skip={skip}&take={take}")]
        [OperationContract]
        List<LicenseSummary> GetLicenseSummaries(int organizationUID, string licenseType, int skip, int take);
        #endregion

        #region License - Grants
        /// <summary>
        /// Gets the requested License granted to the calling user.  If the user does not hold the requested license, it may be provisioned to him.
        /// </summary>
        /// <param name="partnerGuid">Guid of the License's Partner.  If not passed, the request is for an unpartnered license.</param>
        /// <param name="licenseTypeGuid">The license type Guid</param>
        /// <returns>A license grant.  Or null if a license could not be found.</returns>
        [Description("Gets the requested License granted to the calling user.  If the user does not hold the requested license, it may be provisioned to him.")]
        [WebGet(UriTemplate = "LicenseGrant/{partnerGuid}/{licenseTypeGuid}")]
        [OperationContract]
        LicenseGrant GetLicenseGrant(string partnerGuid, string licenseTypeGuid);

        /// <summary>
        /// Gets a collection of licenses granted to the requested user.  If the user isn't specified, the calling user is assumed.
        /// </summary>
        /// <param name="licenseTypeGuid">The guid of the license type requested.</param>
        /// <param name="userUID">The UID of the user for which to retrieve licenses.</param>
        /// <param name="partnerGuid">Specify this in order to get a collection of licenses for a specific partner.  If nothing specified, all partners are returned.</param>
        /// <returns>A collection of license grants.</returns>
        [Description("Gets a collection of licenses granted to the requested user.  If the user isn't specified, the calling user is assumed.")]
        [WebGet(UriTemplate = "LicenseGrants?userUID={userUID}&licenseTypeGuid={licenseTypeGuid}&partnerGuid={partnerGuid}")]
        [OperationContract]
        List<LicenseGrant> GetLicenseGrants(string userUID, string licenseTypeGuid, string partnerGuid);

        /// <summary>
        /// Grant a license to a user.
        /// </summary>
        [Description("Grant a license to a user.")]
        [WebInvoke(Method = "POST", UriTemplate = "LicenseGrant?licenseType={licenseType}&userUID={userUID}&entityMode={entityMode}&partnerUID={partnerUID}&siteUID={siteUID}")]
        [OperationContract]
        bool GrantLicense(string licenseType, int userUID, int entityMode, int partnerUID, int siteUID);

        /// <summary>
        /// Revoke a license from a user.
        /// </summary>
        [Description("Revoke a license from a user.")]
        [WebInvoke(Method = "DELETE", UriTemplate = "LicenseGrant?licenseType={licenseType}&userUID={userUID}&entityMode={entityMode}&partnerUID={partnerUID}&siteUID={siteUID}")]
        [OperationContract]
        bool RevokeLicense(string licenseType, int userUID, int entityMode, int partnerUID, int siteUID);


#endregion
        
#region License Types

        /// <summary>
        /// Get a list of all licenses types on the QUASAREN server.
        /// </summary>
        /// <returns>A collection of license types.</returns>
        [Description("Get a list of all licenses types on the QUASAREN server.")]
        [WebGet(UriTemplate = "LicenseTypes?skip={skip}&take={take}")]
        [OperationContract]
        List<LicenseType> GetLicenseTypes(int skip, int take);

        /// <summary>
        /// Retrieve the licenseType by UID.
        /// </summary>
        [Description("Retrieve the licenseType by UID.")]
        [WebGet(UriTemplate = "LicenseTypes/{LicenseTypeUID}")]
        [OperationContract]
        LicenseType GetLicenseType(string LicenseTypeUID);

        /// <summary>
        /// Insert a new license type.
        /// </summary>
        [Description("Insert a new license type.")]
        [WebInvoke(Method = "POST", UriTemplate = "LicenseTypes")]
        [OperationContract]
        int InsertLicenseType(LicenseType licenseType);

        /// <summary>
        /// Update a license type.
        /// </summary>
        [Description("Update a license type.")]
        [WebInvoke(Method = "PUT", UriTemplate = "LicenseTypes")]
        [OperationContract]
        void UpdateLicenseType(LicenseType licenseType);

        /// <summary>
        /// Delete a license type.
        /// </summary>
        [Description("Delete a license type.")]
        [WebInvoke(Method = "DELETE", UriTemplate = "LicenseTypes/{LicenseTypeUID}")]
        [OperationContract]
        void DeleteLicenseType(string LicenseTypeUID);
#endregion
        
#endregion

        #region Partner Services
        /// <summary>
        /// Get a list of Partner records.
        /// </summary>
        /// <returns>A collection of licensor records.</returns>
        [Description("Get a list of Partner records.")]
        [OperationContract]
        [WebGet(UriTemplate = "Partners?name={name}&guid={guid}&orgUID={orgUID}&skip={skip}&take={take}")]
        List<Partner> GetPartners(string name, string guid, string orgUID, int skip, int take);

        /// <summary>
        /// Get a single Partner record.
        /// </summary>
        /// <param name="partnerUID">The UID of the partner to retrieve.</param>
        /// <returns>The partner requested.</returns>
        [Description("Get a single Partner record.")]
        [OperationContract]
        [WebGet(UriTemplate = "Partners/{partnerUID}")]
        Partner GetPartner(string partnerUID);

        /// <summary>
        /// Insert a new Partner.
        /// </summary>
        /// <param name="o">The new Partner record.</param>
        /// <returns>The UID of the new Partner.</returns>
        [Description("Insert a new Partner.")]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Partners")]
        int InsertPartner(PartnerPost o);

        /// <summary>
        /// Update a Partner.
        /// </summary>
        /// <param name="partnerUID">The UID of the partner to update.</param>
        /// <param name="o">The updated Partner record.</param>
        [Description("Update a Partner.")]
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "Partners/{partnerUID}")]
        void UpdatePartner(string partnerUID, PartnerPut o);

        /// <summary>
        /// Delete a Partner.
        /// </summary>
        /// <param name="partnerUID">The UID of the Partner to delete.</param>
        [Description("Delete a Partner.")]
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "Partners/{partnerUID}")]
        void DeletePartner(string partnerUID);
        #endregion

        #region Organization Services
        /// <summary>
        /// Retrieves a collection of Organization records based on search parameters.
        /// </summary>
        /// <param name="name">The name of the Organization.  Wildcard characters, such as %, can be passed as part of the name.</param>
        /// <param name="institutionCode">The institution code of the Organization.  Wildcard characters, such as %, can be passed as part of the code.</param>
        /// <param name="id">The id of the Organization.  Wildcard characters, such as %, can be passed as part of the name.</param>
        /// <param name="npi">The NPI of the Organization.  Wildcard characters, such as %, can be passed as part of the NPI.</param>
        /// <param name="licenseType">The type of license that the organization must have.</param>
        /// <param name="disabled">A flag specifying whether or disabled organizations will be returned.</param>
        /// <param name="hasGrantGuid">Specifies a grant guid that the records returned should have the calling user grant for.  The search will return the org if the user has an appropriate grant on either the org, the site, or the group that the org enrolls.</param>
        /// <param name="skip">Number of records to skip.</param>
        /// <param name="take">Number of records to return.</param>
        /// <param name="include">Sites</param>
        /// <returns>A collection of Organizations.</returns>
        [Description("Retrieves a collection of Organization records based on search parameters.")]
        [OperationContract]
        [WebGet(UriTemplate = "Organizations?name={name}&institutionCode={institutionCode}&id={id}&npi={npi}&licenseType={licenseType}&disabled={disabled}&hasgrantGuid={hasGrantGuid}&authenticationToken={authToken}&skip={skip}&take={take}&include={include}")]
        List<Organization> GetOrganizations(string name, string institutionCode, string id, string npi, string licenseType, string disabled, string hasGrantGuid, string authToken, Int32 skip, Int32 take, string include);

        /// <summary>
        /// Inserts a new Organization.
        /// </summary>
        /// <param name="o">The Organization to insert.</param>
        /// <returns>The UID of the new Organization.</returns>
        [Description("Inserts a new Organization.")]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Organizations")]
        Int32 InsertOrganization(OrganizationPost o);

        /// <summary>
        /// Updates an existing Organization.
        /// </summary>
        /// <param name="organizationUID">The UID of the Organization.</param>
        /// <param name="o">The Organization to update.</param>
        [Description("Updates an existing Organization.")]
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "Organizations/{organizationUID}")]
        void UpdateOrganization(string organizationUID, OrganizationPut o);

        /// <summary>
        /// Deletes an Organization.
        /// </summary>
        /// <param name="organizationUID">The UID of the Organization to delete.</param>
        [Description("Deletes an Organization.")]
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "Organizations/{organizationUID}")]
        void DeleteOrganization(string organizationUID);

        /// <summary>
        /// Retrieves a single Organization, by id.
        /// </summary>
        /// <param name="organizationUID">The UID of the Organization to retrieve.</param>
        /// <returns>The requested Organization record.</returns>
        [Description("Retrieves a single Organization, by id.")]
        [OperationContract]
        [WebGet(UriTemplate = "Organizations/{OrganizationUID}")]
        Organization GetOrganization(string organizationUID);

        /// <summary>
        /// Returns whether the calling user has the authority to Modify the requested organization.
        /// </summary>
        /// <param name="OrganizationUID">The UID of the organization</param>
        /// <returns>True or false</returns>
        [Description("Returns whether the calling user has the authority to Modify the requested organization.")]
        [OperationContract]
        [WebGet(UriTemplate = "Organizations/{OrganizationUID}/CanModify")]
        bool GetCanModifyOrganization(string OrganizationUID);

        /// <summary>
        /// Returns whether the calling user has the authority to delete the requested organization.
        /// </summary>
        /// <param name="OrganizationUID">The UID of the organization</param>
        /// <returns>True or false</returns>
        [Description("Returns whether the calling user has the authority to delete the requested organization.")]
        [OperationContract]
        [WebGet(UriTemplate = "Organizations/{OrganizationUID}/CanDelete")]
        bool GetCanDeleteOrganization(string OrganizationUID);
        #endregion

        #region Product Services
        /// <summary>
        /// Get a collection of products.
        /// </summary>
        /// <param name="skip">Number of records to skip</param>
        /// <param name="take">Max number of records to return</param>
        [Description("Get a collection of products.")]
        [OperationContract]
        [WebGet(UriTemplate = "Products?skip={skip}&take={take}")]
        List<Product> GetProducts(Int32 skip, Int32 take);
        #endregion

        #region Role Services
        /// <summary>
        /// Get a collection of roles.
        /// </summary>
        /// <param name="skip">Number of records to skip</param>
        /// <param name="take">Max number of records to return</param>
        [Description("Get a collection of roles.")]
        [OperationContract]
        [WebGet(UriTemplate = "Roles?skip={skip}&take={take}")]
        List<Role> GetRoles(Int32 skip, Int32 take);
        #endregion

        #region Site Services
        /// <summary>
        /// Retrieves a collection of Site records based on search parameters.
        /// </summary>
        /// <param name="name">The site name.  Wildcards ok to be passed as part of the name.</param>
        /// <param name="organizationUID">The UID of the organization for which to search.  Passing zero means all organizations will be included in the search.</param>
        /// <param name="hasGrantGuid">Guid of a grant for which to return sites.  Only sites for which the calling user has the specified grant will be returned.</param>
        /// <param name="skip">Number of records to skip.</param>
        /// <param name="take">Number of records to return.</param>
        /// <param name="include">Organizations</param>
        /// <returns>A collection of Sites.</returns>
        [Description("Retrieves a collection of Site records based on search parameters.")]
        [OperationContract]
        [WebGet(UriTemplate = "Sites?name={name}&organizationUID={organizationUID}&hasGrantGuid={hasGrantGuid}&skip={skip}&take={take}&include={include}")]
        List<Site> GetSites(string name, string organizationUID, string hasGrantGuid, Int32 skip, Int32 take, string include);

        /// <summary>
        /// Inserts a new Site.
        /// </summary>
        /// <param name="s">The Site to insert.</param>
        /// <returns>The new Site's UID.</returns>
        [Description("Inserts a new Site.")]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Sites")]
        Int32 InsertSite(SitePost s);

        /// <summary>
        /// Updates an existing Site.
        /// </summary>
        /// <param name="siteUID">The UID of the Site.</param>
        /// <param name="s">The Site to update.</param>
        [Description("Updates an existing Site.")]
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "Sites/{siteUID}")]
        void UpdateSite(string siteUID, SitePut s);

        /// <summary>
        /// Deletes an existing Site.
        /// </summary>
        /// <param name="siteUID">The UID of the Site to delete.</param>
        [Description("Deletes an existing Site.")]
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "Sites/{siteUID}")]
        void DeleteSite(string siteUID);

        // Declared before GetSite: Mono matches UriTemplates in declaration order, and Sites/{siteUID} would take Sites/GetNextSiteID.
        /// <summary>
        /// Get the Next Site ID for an organization.
        /// </summary>
        /// <param name="organizationUID">UID of the organization</param>
        /// <returns>An Site ID</returns>
        [Description("Get the Next Site ID for an organization.")]
        [OperationContract]
        [WebGet(UriTemplate = "Sites/GetNextSiteID?organizationUID={organizationUID}")]
        Int32 GetNextSiteID(string organizationUID);

        /// <summary>
        /// Retrieves a single Site, by id.
        /// </summary>
        /// <param name="siteUID">The UID of the Site to retrieve.</param>
        /// <returns>The requested Site record.</returns>
        [Description("Retrieves a single Site, by id.")]
        [OperationContract]
        [WebGet(UriTemplate = "Sites/{siteUID}")]
        Site GetSite(string siteUID);

        /// <summary>
        /// Returns whether the calling user has the authority to Modify the requested site.
        /// </summary>
        /// <param name="SiteUID">The UID of the site</param>
        /// <returns>True or false</returns>
        [Description("Returns whether the calling user has the authority to Modify the requested site.")]
        [OperationContract]
        [WebGet(UriTemplate = "Sites/{SiteUID}/CanModify")]
        bool GetCanModifySite(string SiteUID);

        /// <summary>
        /// Returns whether the calling user has the authority to delete the requested site.
        /// </summary>
        /// <param name="SiteUID">The UID of the site</param>
        /// <returns>True or false</returns>
        [Description("Returns whether the calling user has the authority to delete the requested site.")]
        [OperationContract]
        [WebGet(UriTemplate = "Sites/{SiteUID}/CanDelete")]
        bool GetCanDeleteSite(string SiteUID);

        #endregion

        #region User Services
        /// <summary>
        /// Get a collection of users.
        /// </summary>
        /// <param name="organizationUID">UID of the organization</param>
        /// <param name="siteUID">UID of the site</param>
        /// <param name="groupUID">UID of the group</param>
        /// <param name="roleUID">UID of the role</param>
        /// <param name="login">User's login name</param>
        /// <param name="firstName">User's first name</param>
        /// <param name="lastName">User's last name</param>
        /// <param name="groupName">Group name</param>
        /// <param name="siteName">Site name</param>
        /// <param name="skip">Number of records to skip</param>
        /// <param name="take">Max number of records to return</param>
        /// <param name="include">Organizations, Roles, Groups, Sites, Certifiers</param>
        [Description("Get a collection of users.")]
        [OperationContract]
        [WebGet(UriTemplate = "Users?organizationUID={organizationUID}&siteUID={siteUID}&groupUID={groupUID}&roleUID={roleUID}&login={login}&firstName={firstName}&lastName={lastName}&groupName={groupName}&siteName={siteName}&npi={npi}&hasLicense={hasLicense}&licenseTypeGuid={licenseTypeGuid}&partnerGuid={partnerGuid}&hasNHID={hasNHID}&emailAddress={emailAddress}&exactMatch={exactMatch}&skip={skip}&take={take}&include={include}")]
        List<User> GetUsers(string organizationUID, string siteUID, string groupUID, string roleUID, string login, string firstName, string lastName, string groupName, string siteName, string NPI, string hasLicense, string licenseTypeGuid, string partnerGuid, string hasNHID, string emailAddress, string exactMatch, Int32 skip, Int32 take, string include);

        /// <summary>
        /// Insert a new user.
        /// </summary>
        [Description("Insert a new user.")]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Users")]
        int InsertUser(UserPost s);

        /// <summary>
        /// Update a user.
        /// </summary>
        [Description("Update a user.")]
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "Users/{userUID}")]
        void UpdateUser(string userUID, UserPut s);

        /// <summary>
        /// Delete a user.
        /// </summary>
        /// <param name="userUID">UID of the user to delete</param>
        [Description("Delete a user.")]
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "Users/{userUID}?deleteUserProfile={deleteUserProfile}")]
        void DeleteUser(string userUID, bool deleteUserProfile);

        /// <summary>
        /// Get a single user.
        /// </summary>
        [Description("Get a single user.")]
        [OperationContract]
        [WebGet(UriTemplate = "Users/{userUID}")]
        User GetUser(string userUID);

        /// <summary>
        /// Retrieves a collection GroupEnrollment objects for a User by UID.
        /// </summary>
        /// <param name="userUID">UID of the user</param>
        /// <returns>A collection of GroupEnrollment objects</returns>
        [Description("Retrieves a collection GroupEnrollment objects for a User by UID.")]
        [OperationContract]
        [WebGet(UriTemplate = "Users/{userUID}/Enrollment")]
        IEnumerable<GroupEnrollment> GetGroupEnrollmentForUser(string userUID);

        /// <summary>
        /// Updates a the Group Enrollment for a User.
        /// </summary>
        /// <param name="userUID">UID of the user</param>
        /// <param name="startingSeq">Sequence of the group sequence</param>
        /// <param name="groupUIDs">A collection of group UIDs</param>
        /// <returns>A collection of group Uids to which the user is enrolled</returns>
        [Description("Updates a the Group Enrollment for a User.")]
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "Users/{userUID}/Enrollment?startingSeq={startingSeq}")]
        IEnumerable<int> UpdateGroupEnrollmentForUser(string userUID, int startingSeq, IEnumerable<int> groupUIDs);

        /// <summary>
        /// Determines whether the login passed is already in use for a user.
        /// </summary>
        /// <param name="login">The user login to test.</param>
        /// <returns>True if the login is not available, false if it is available for use.</returns>
        [Description("Determines whether the login passed is already in use for a user.")]
        [OperationContract]
        [WebGet(UriTemplate = "LoginAvailability?login={login}")]
        bool CheckLoginAvailability(string login);

        #endregion

        #region Grant Services

        /// <summary>
        /// Returns the collection of valid Grants types defined in QUASAREN.
        /// </summary>
        /// <returns>A collection of grant definitions.</returns>
        [Description("Returns the collection of valid Grants types defined in QUASAREN.")]
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "GrantDefinitions")]
        List<GrantDefinition> GetGrantDefinitions();

        /// <summary>
        /// Adds a collection of grants.  Each grant passed specifies the user or group to whom the grant will be given.
        /// </summary>
        /// <param name="grants">A collection of grants.</param>
        [Description("Adds a collection of grants.  Each grant passed specifies the user or group to whom the grant will be given.")]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Grants")]
        void InsertGrants(IEnumerable<GrantPost> grants);

        /// <summary>
        /// Revokes a collection of grants.  Each grant passed specifes the user or group for whome the grant will be revoked.
        /// </summary>
        /// <param name="grants">A collection of grants.</param>
        [Description("Revokes a collection of grants.  Each grant passed specifes the user or group for whome the grant will be revoked.")]
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "Grants")]
        void DeleteGrants(IEnumerable<GrantPost> grants);

        /// <summary>
        /// Returns a collection of grants that belong to a specified object.
        /// </summary>
        /// <param name="objectType">The object type of the grant</param>
        /// <param name="objectUID">The object UID</param>
        /// <param name="skip">The number of records to skip</param>
        /// <param name="take">The number of records to return.</param>
        /// <returns>A collection of grants</returns>
        [Description("Returns a collection of grants that belong to a specified object.")]
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "Grants/Object/{objectType}/{objectUID}?skip={skip}&take={take}")]
        List<GrantWithRevoke> GetObjectGrants(string objectType, string objectUID, Int32 skip, Int32 take);

        /// <summary>
        /// Returns a collection of global grants.  The principal and grant Guids are optional.
        /// </summary>
        /// <param name="grantGuid">Grant Guid in the search.  Not Required</param>
        /// <param name="principalGroupUID">Principal Group UID in the search.  Not required.</param>
        /// <param name="principalUserUID">Principal User UID in the search.  Not required.</param>
        /// <param name="skip">The number fo records to skip.</param>
        /// <param name="take">The number of records to take.</param>
        /// <returns>A collection of grants.</returns>
        [Description("Returns a collection of global grants.  The principal and grant Guids are optional.")]
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "Grants/Object/Global?grantGuid={grantGuid}&principalGroupUID={principalGroupUID}&principalUserUID={principalUserUID}&skip={skip}&take={take}")]
        List<GrantWithRevoke> GetGlobalGrants(string grantGuid, string principalGroupUID, string principalUserUID, Int32 skip, Int32 take);

        /// <summary>
        /// Returns a collection of grants that belong to the specified group.
        /// </summary>
        /// <param name="groupUID">The group UID</param>
        /// <param name="skip">The number of records to skip</param>
        /// <param name="take">The number of records to return.</param>
        /// <returns>A collection of grants</returns>
        [Description("Returns a collection of grants that belong to the specified group.")]
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "Grants/Group/{groupUID}?skip={skip}&take={take}")]
        List<GrantWithRevoke> GetGroupGrants(string groupUID, Int32 skip, Int32 take);

        /// <summary>
        /// Returns a collection of grants granted to the specified user.
        /// </summary>
        /// <param name="userUID">The user UID</param>
        /// <param name="skip">The number of records to skip</param>
        /// <param name="take">The number of records to return.</param>
        /// <returns>A collection of grants</returns>
        [Description("Returns a collection of grants granted to the specified user.")]
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "Grants/User/{userUID}?skip={skip}&take={take}")]
        List<GrantWithRevoke> GetUserGrants(string userUID, Int32 skip, Int32 take);

        /// <summary>
        /// Returns a collection of grants that the calling user has been given.
        /// </summary>
        /// <param name="objectType">The object type of the grant</param>
        /// <param name="objectUID">The object UID</param>
        /// <param name="skip">The number of records to skip</param>
        /// <param name="take">The number of records to return.</param>
        /// <returns>A collection of grants</returns>
        [Description("Returns a collection of grants that the calling user has been given.  These may come from groups that the caller belongs to or from grants that have been given to him specifically.")]
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "Grants?objectType={objectType}&objectUID={objectUID}&skip={skip}&take={take}")]
        List<Grant> GetMyGrants(string objectType, string objectUID, Int32 skip, Int32 take);
        #endregion


        #region Scheduler Jobs

        /// <summary>
        /// Gets a list of scheduler entries.
        /// </summary>
        [Description("Gets a list of scheduler entries.")]
        [WebGet(UriTemplate = "Schedule?timeBegin={timeBegin}&timeEnd={timeEnd}&status={status}&eventType={eventType}&skip={skip}&take={take}")]
        [OperationContract]
        List<SchedulerEntry> GetSchedulerEntries(DateTime timeBegin, DateTime timeEnd, string status, string eventType, int skip, int take);

        /// <summary>
        /// Gets a scheduler entry stored on the QUASAREN server.
        /// </summary>
        [Description("Gets a scheduler entry stored on the QUASAREN server.")]
        [WebGet(UriTemplate = "Schedule/{scheduleEntryUID}")]
        [OperationContract]
        SchedulerEntry GetSchedulerEntry(string scheduleEntryUID);

        /// <summary>
        /// Updates an existing Scheduled Entry.
        /// </summary>
        /// <param name="scheduleEntryUID">The UID of the Scheduled Entry.</param>
        /// <param name="o">The Scheduled Entry to update.</param>
        [Description("Updates an existing Scheduled Entry.")]
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "Schedule/{scheduleEntryUID}")]
        void UpdateScheduledEntry(string scheduleEntryUID, SchedulerEntryPut o);

        /// <summary>
        /// Resets a Scheduled Entry.
        /// </summary>
        /// <param name="scheduleEntryUID">The UID of the Scheduled Entry.</param>
        [Description("Resets a Scheduled Entry.")]
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "Schedule/{scheduleEntryUID}/Reset")]
        void ResetScheduledEntry(string scheduleEntryUID);

        #endregion

        #region Privileges
        /// <summary>
        /// Returns a collection of Privilege definitions that belong to the specific product.
        /// </summary>
        /// <param name="productGuid">UID product Guid</param>
        /// <param name="roleUID">UID role</param>
        /// <param name="skip">The number of records to skip</param>
        /// <param name="take">The number of records to return.</param>
        /// <returns>A collection of Privilege definitions</returns>
        [Description("Returns a collection of Privilege definitions that belong to the specific product.")]
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "PrivilegeDefinitions?productGuid={productGuid}&roleUID={roleUID}&skip={skip}&take={take}")]
        List<PrivilegeDefinition> GetPrivilegeDefinitions(string productGuid, string roleUID, Int32 skip, Int32 take);

        /// <summary>
        /// Returns a collection of Privileges that the calling user has been given.  These will come from groups that the caller belongs.
        /// </summary>
        /// <param name="productGuid">The product guid to search under</param>
        /// <param name="privilegeGuid">If privilegeGuid is specified, only records containing a privilege with the matching
        /// guid is returned</param>
        /// <param name="skip">The number of records to skip</param>
        /// <param name="take">The number of records to return.</param>
        /// <returns>A collection of Privileges</returns>
        [Description("Returns a collection of Privileges that the calling user has been given.  These will come from groups that the caller belongs.")]
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "Privileges?productGuid={productGuid}&privilegeGuid={privilegeGuid}&skip={skip}&take={take}")]
        List<Privilege> GetMyPrivileges(string productGuid, string privilegeGuid, Int32 skip, Int32 take);

        /// <summary>
        /// Returns a collection of Privileges for a single group that the calling user has requested.
        /// </summary>
        /// <param name="skip">The number of records to skip</param>
        /// <param name="take">The number of records to return.</param>
        /// <returns>A collection of Privileges</returns>
        [Description("Returns a collection of Privileges for a single group that the calling user has requested.")]
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "Privileges/Group/{groupuid}?skip={skip}&take={take}")]
        List<Privilege> GetGroupPrivileges(string groupuid, Int32 skip, Int32 take);

        /// <summary>
        /// Adds a collection of privileges.  Each privilege passed will be assigned to the specified group.
        /// </summary>
        /// <param name="groupuid">The group to to assign privileges to.</param>
        /// <param name="privileges">The collection of privileges to add.</param>
        [Description("Adds a collection of privileges.  Each privilege passed will be assigned to the specified group.")]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Privileges/Group/{groupuid}")]
        void InsertPrivileges(string groupuid, IEnumerable<PrivilegePost> privileges);

        /// <summary>
        /// Deletes a collection of privileges.  Each privilege passed will be deleted from the specified group.
        /// </summary>
        /// <param name="groupuid">The group whose privileges must be deleted.</param>
        /// <param name="privileges">The collection of privileges.  If entire UIDs are specified, only the privilege with the specified UID will be deleted.  Otherwise, all
        /// privileges matching the description will be deleted.</param>
        [Description("Deletes a collection of privileges.  Each privilege passed will be deleted from the specified group.")]
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "Privileges/Group/{groupuid}")]
        void DeletePrivileges(string groupuid, IEnumerable<PrivilegePost> privileges);
        #endregion

        #region RolePrivilegeMap

        /// <summary>
        /// Returns a collection of Role Privilege Maps.
        /// </summary>
        /// <param name="skip">The number of records to skip</param>
        /// <param name="take">The number of records to return.</param>
        /// <returns>A collection of Role Privilege Maps</returns>
        [Description("Returns a collection of Role Privilege Maps.")]
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "RolePrivilegeMaps?skip={skip}&take={take}")]
        List<RolePrivilegeMap> GetRolePrivilegeMaps(Int32 skip, Int32 take);
        #endregion
        #region User

        
        /// <summary>
        /// Generates the email message for a specified user, which will allow that user to reset their password. 
        /// </summary>
        /// <param name="userUID">UID of the user</param>
        [Description("Generates the email message for a specified user, which will allow that user to reset their password. ")]
        [OperationContract]
        [WebGet(UriTemplate = "Users/{userUID}/PasswordResetKey")]
        void GetAdminPasswordResetKey(string userUID);


        /// <summary>
        /// Clears (sets to null) the password lockout date for the specified user.  Clears the failed password lockout count.
        /// </summary>
        [Description("Clears (sets to null) the password lockout date for the specified user.  Clears the failed password lockout count.")]
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "Users/{userUID}/ClearPasswordLockout")]
        void PutPasswordLockout(string userUID);

        /// <summary>
        /// Changes a user's password on QUASAREN without current password verification.
        /// </summary>
        /// <param name="application">Name of the Application</param>
        /// <param name="computerName">The Computer Name</param>
        /// <param name="logon">The User's Login</param>
        /// <param name="passwordNew">Password to be set</param>
        [Description("Changes a user's password on QUASAREN without current password verification.")]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "AdminChangePassword?application={application}&computerName={computerName}&logon={logon}")]
        void AdminChangePassword(string application, string computerName, string logon, string passwordNew);

        /// <summary>
        /// Gets the Password rules for an organization.
        /// </summary>
        /// <param name="organizationUID">The organizaion UID to fetch the rules for</param>
        /// <returns>The requested password rules, or null if no password rules exist for the organization.</returns>
        [Description("Gets the Password rules for an organization.")]
        [WebGet(UriTemplate = "PasswordRulesOrg/{organizationUID}")]
        [OperationContract]
        PasswordRules GetPasswordRulesByOrg(string organizationUID);
        #endregion

        #region Configure QUASAREN Server Account

        /// <summary>
        /// Configures domain credentials for the calling user under the domain that the single QUASAREN node is running under.
        /// </summary>
        [Description("Configures domain credentials for the calling user under the domain that the single QUASAREN node is running under.")]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "ConfigureQUASARENWindowsServiceAccount")]
        void ConfigureQUASARENWindowsServiceAccount();
        #endregion

        #region Full Text Search
        /// <summary>
        /// Searches organizations and sites together and returns one flat list of rows for both.
        /// Every filter is an optional query value, so an omitted string filter arrives as null.
        /// City and state are meant to be supplied as a pair, as the description says, and callers
        /// should not send only one of them. Skip and take page through the combined result. For
        /// example, skip=20 and take=10 returns the third page of ten rows.
        /// </summary>
        [Description("Returns organizations and sites that match the specified criteria (OrganizationAndSiteSearchRow objects).  City and state must be searched for together.")]
        [OperationContract]
        [WebGet(UriTemplate = "OrganizationSiteAll?npi={npi}&city={city}&state={state}&zipCode={zipCode}&entityName={entityName}&skip={skip}&take={take}")]
        List<OrganizationAndSiteSearchInfo> GetOrganizationSiteAll(string npi, string city, string state, string zipCode, string entityName, Int32 skip, Int32 take);

        #endregion
    }
}
