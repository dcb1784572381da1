using System;
using System.Collections.Generic;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform.Services
{
    /// <summary>
    /// IUserManagement: the operations whose jobs come with later issues.
    /// </summary>
    public partial class UserManagementSvc
    {
        public List<AutoProvisioning> GetAutoProvisionings(string organizationUID, string productGuid, Int32 skip, Int32 take)
        {
            throw new NotImplementedException();
        }

        public int InsertAutoProvisioning(AutoProvisioningPost ap)
        {
            throw new NotImplementedException();
        }

        public void UpdateAutoProvisioning(string AutoProvisioningUID, AutoProvisioningPut ap)
        {
            throw new NotImplementedException();
        }

        public void DeleteAutoProvisioning(string AutoProvisioningUID)
        {
            throw new NotImplementedException();
        }

        public List<AuthenticationToken> GetAuthenticationTokens(Int32 organizationUID, string tokenGuid, Int32 skip, Int32 take, string include)
        {
            throw new NotImplementedException();
        }

        public AuthenticationToken GetAuthenticationToken(string AuthenticationTokenUID)
        {
            throw new NotImplementedException();
        }

        public AuthenticationToken GetSASAuthenticationToken()
        {
            throw new NotImplementedException();
        }

        public int InsertAuthenticationToken(AuthenticationTokenPost t)
        {
            throw new NotImplementedException();
        }

        public void UpdateAuthenticationToken(string AuthenticationTokenUID, AuthenticationTokenPut t)
        {
            throw new NotImplementedException();
        }

        public void DeleteAuthenticationToken(string AuthenticationTokenUID)
        {
            throw new NotImplementedException();
        }

        public CredentialCollection GetCredentials(Int32 userUID)
        {
            throw new NotImplementedException();
        }

        public CredentialNTLM GetCredentialNTLM(string CredentialNTLMUID)
        {
            throw new NotImplementedException();
        }

        public CredentialToken GetCredentialToken(string CredentialTokenUID)
        {
            throw new NotImplementedException();
        }

        public Int32 InsertCredentialNTLM(CredentialNTLMPost c)
        {
            throw new NotImplementedException();
        }

        public Int32 InsertCredentialToken(CredentialTokenPost c)
        {
            throw new NotImplementedException();
        }

        public void SaveCredentialNTLM(string CredentialNTLMUID, CredentialNTLMPut c)
        {
            throw new NotImplementedException();
        }

        public void SaveCredentialToken(string CredentialTokenUID, CredentialTokenPut c)
        {
            throw new NotImplementedException();
        }

        public void DeleteCredentialNTLM(string CredentialNTLMUID)
        {
            throw new NotImplementedException();
        }

        public void DeleteCredentialToken(string CredentialTokenUID)
        {
            throw new NotImplementedException();
        }

        public List<Domain> GetDomains(string organizationUID, Int32 skip, Int32 take, string include)
        {
            throw new NotImplementedException();
        }

        public Domain GetDomain(string domainUID)
        {
            throw new NotImplementedException();
        }

        public int InsertDomain(DomainPost d)
        {
            throw new NotImplementedException();
        }

        public void UpdateDomain(string domainUID, DomainPut d)
        {
            throw new NotImplementedException();
        }

        public void DeleteDomain(string domainUID)
        {
            throw new NotImplementedException();
        }

        public string GetLicenseKey(string productGuid, string partnerGuid, string licenseTypeGuid, string organizationId, int count, int mode, DateTime expirationDate)
        {
            throw new NotImplementedException();
        }

        public LicenseKeyDisposition GetLicenseKeyDisposition(string licenseKey)
        {
            throw new NotImplementedException();
        }

        public void ImportLicenseKeyWithDisposition(LicenseKeyDisposition licenseKeyDisposition)
        {
            throw new NotImplementedException();
        }

        public List<License> GetLicenses(int organizationUID, int skip, int take)
        {
            throw new NotImplementedException();
        }

        public License GetLicense(string LicenseUID)
        {
            throw new NotImplementedException();
        }

        public void DeleteLicense(string LicenseUID)
        {
            throw new NotImplementedException();
        }

        public void DeleteLicenseNMC(string licenseTypeGuid, string entityMode, string partnerGuid, string organizationUID)
        {
            throw new NotImplementedException();
        }

        public List<LicenseSummary> GetLicenseSummaries(int organizationUID, string licenseType, int skip, int take)
        {
            throw new NotImplementedException();
        }

        public LicenseGrant GetLicenseGrant(string partnerGuid, string licenseTypeGuid)
        {
            throw new NotImplementedException();
        }

        public List<LicenseGrant> GetLicenseGrants(string userUID, string licenseTypeGuid, string partnerGuid)
        {
            throw new NotImplementedException();
        }

        public bool GrantLicense(string licenseType, int userUID, int entityMode, int partnerUID, int siteUID)
        {
            throw new NotImplementedException();
        }

        public bool RevokeLicense(string licenseType, int userUID, int entityMode, int partnerUID, int siteUID)
        {
            throw new NotImplementedException();
        }

        public List<LicenseType> GetLicenseTypes(int skip, int take)
        {
            throw new NotImplementedException();
        }

        public LicenseType GetLicenseType(string LicenseTypeUID)
        {
            throw new NotImplementedException();
        }

        public int InsertLicenseType(LicenseType licenseType)
        {
            throw new NotImplementedException();
        }

        public void UpdateLicenseType(LicenseType licenseType)
        {
            throw new NotImplementedException();
        }

        public void DeleteLicenseType(string LicenseTypeUID)
        {
            throw new NotImplementedException();
        }

        public List<SchedulerEntry> GetSchedulerEntries(DateTime timeBegin, DateTime timeEnd, string status, string eventType, int skip, int take)
        {
            throw new NotImplementedException();
        }

        public SchedulerEntry GetSchedulerEntry(string scheduleEntryUID)
        {
            throw new NotImplementedException();
        }

        public void UpdateScheduledEntry(string scheduleEntryUID, SchedulerEntryPut o)
        {
            throw new NotImplementedException();
        }

        public void ResetScheduledEntry(string scheduleEntryUID)
        {
            throw new NotImplementedException();
        }

        public void ConfigureQUASARENWindowsServiceAccount()
        {
            throw new NotImplementedException();
        }
    }
}
