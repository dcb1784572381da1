/*
 * Builds usage reports from the clientversion and session tables, grouped per user and paged with
 * skip and take. GetDeviceUsage starts from a time window on submission dates and lets
 * DiagnosticsSvc.Versions add its organization and product conditions. GetLicenseUsage hands a
 * fresh Filter to Usage, and other callers can pass Usage a Filter that already holds conditions.
 */
using System;
using System.Collections.Generic;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform.Services
{
    /// <summary>
    /// Usage reports.
    /// </summary>
    public class ReportSvc : IReport
    {
        /// <summary>
        /// Each user's device from the client versions submitted from timeBegin to timeEnd.
        /// </summary>
        public List<DeviceUsageReport> GetDeviceUsage(string organizationUID, string productGuid, DateTime timeBegin, DateTime timeEnd, int skip, int take)
        {
            var filter = DiagnosticsSvc.Versions(new Filter().Window("c.DateSubmitted", timeBegin, timeEnd), organizationUID, productGuid);
            // Each group is one user, device and product. array_agg sorted newest first, with
            // element [1] taken (PostgreSQL arrays start at 1), gives the latest version. For
            // example, submissions of 1.0, then 1.1, then 1.2 give Version 1.2 and UseCount 3.
            return Database.Query<DeviceUsageReport>("SELECT c.DeviceName, u.Login, c.ProductGuid, (array_agg(c.Version ORDER BY c.DateSubmitted DESC))[1] AS Version, " +
                "max(c.DateSubmitted) AS LastUsed, count(*) AS UseCount FROM clientversion c JOIN users u ON u.UID = c.UserUID" + filter.Where +
                " GROUP BY c.DeviceName, u.Login, c.ProductGuid ORDER BY u.Login, c.DeviceName" + filter.Page(skip, take), filter.Params);
        }

        /// <summary>
        /// Each user holding the license type, with its last sign-in and its count of sign-ins
        /// (sessions started) from timeBegin to timeEnd (none sent: no bound).
        /// </summary>
        public List<LicenseUsage> GetLicenseUsage(string organizationUID, string licenseTypeGuid, DateTime timeBegin, DateTime timeEnd, int skip, int take)
        {
            return Usage(new Filter(), organizationUID, licenseTypeGuid, timeBegin, timeEnd, skip, take);
        }

        internal static List<LicenseUsage> Usage(Filter filter, string organizationUID, string licenseTypeGuid, DateTime timeBegin, DateTime timeEnd, int skip, int take)
        {
            // The EXISTS keeps only users holding the license type, by joining LicenseGrantQuery
            // to u.
            filter.Add("EXISTS (" + UserManagementSvc.LicenseGrantQuery + " WHERE lu.UID = u.UID AND t.Guid = @Type)", "Type", Database.Guid(licenseTypeGuid, "licenseTypeGuid"))
                .Add("u.OrganizationUID = @Organization", "Organization", Database.OptionalUID(organizationUID, "organizationUID"));
            filter.Params.Add("Begin", timeBegin);
            // A timeEnd that was not sent arrives as DateTime.MinValue and becomes MaxValue. A
            // timeBegin that was not sent stays MinValue, so both ends of the window are open.
            filter.Params.Add("End", timeEnd == DateTime.MinValue ? DateTime.MaxValue : timeEnd);
            // The window sits in the LEFT JOIN's ON clause rather than in WHERE, so a user with no
            // sessions in it still appears. Such a user gets lastLogin null and loginCount 0,
            // because count(s.UID) skips nulls.
            return Database.Query<LicenseUsage>("SELECT u.Login AS quasarenLogin, u.LastName, u.FirstName, max(s.Created) AS lastLogin, count(s.UID) AS loginCount " +
                "FROM users u LEFT JOIN session s ON s.UserUID = u.UID AND s.Created BETWEEN @Begin AND @End" + filter.Where +
                " GROUP BY u.UID ORDER BY u.Login" + filter.Page(skip, take), filter.Params);
        }
    }
}
