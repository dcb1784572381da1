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

    }
}
