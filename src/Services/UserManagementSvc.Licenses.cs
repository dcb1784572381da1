/*
 * Manages license types and licences, issues and verifies signed license keys, and hands out
 * licence seats to users, sites or organizations. A key is the base64url of its |-joined terms, a
 * dot, and the base64url of an HMAC-SHA256 of those terms under the secret in licensekeysecret.
 * GetLicenseKey builds a key, GetLicenseKeyDisposition checks and parses one, and
 * ImportLicenseKeyWithDisposition turns a checked key into a license row. GrantLicense and
 * RevokeLicense share Seat and SeatMatch, so both pick a seat by the same type, organization,
 * mode, partner, user and site. Expiry is compared with UTC time throughout.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Dapper;
using QUASAREN.Platform.Constants;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform.Services
{
    /// <summary>
    /// IUserManagement: license types, keys, licences and their grants. A key is its terms signed
    /// with the database's secret, so an altered key is refused.
    /// </summary>
    public partial class UserManagementSvc
    {
        /// <summary>
        /// The grants that apply to user lu and are not expired: its own, its site's, and its
        /// organization's (a grant to neither user nor site).
        /// </summary>
        internal const string LicenseGrantQuery =
            "SELECT lu.UID AS UserUID, t.UID AS LicenseTypeUID, t.Guid AS LicenseTypeGuid, t.Name AS LicenseTypeName, o.UID AS OrganizationUID, " +
            "o.Name AS OrganizationName, p.UID AS ProductUID, p.Name AS ProductName, pa.UID AS PartnerUID, pa.Guid AS PartnerGuid, " +
            "pa.Name AS PartnerName, l.ExpiresOn, l.UID AS LicenseUID FROM licensegrant g JOIN license l ON l.UID = g.LicenseUID " +
            "JOIN licensetype t ON t.UID = l.LicenseTypeUID JOIN product p ON p.UID = t.ProductUID JOIN organization o ON o.UID = l.OrganizationUID " +
            "LEFT JOIN partner pa ON pa.UID = l.PartnerUID JOIN users lu ON (g.UserUID = lu.UID OR g.SiteUID = lu.SiteUID " +
            "OR (g.UserUID IS NULL AND g.SiteUID IS NULL AND l.OrganizationUID = lu.OrganizationUID)) AND l.ExpiresOn > now() AT TIME ZONE 'utc'";

        /// <summary>
        /// Returns every licence with its type's Guid and Granted, the number of licensegrant rows
        /// on it whatever their holder. Callers append WHERE and ORDER BY using the alias l.
        /// </summary>
        private const string LicenseQuery = "SELECT l.*, t.Guid AS LicenseTypeGuid, (SELECT count(*) FROM licensegrant WHERE LicenseUID = l.UID) AS Granted " +
            "FROM license l JOIN licensetype t ON t.UID = l.LicenseTypeUID";

        #region License types

        public List<LicenseType> GetLicenseTypes(int skip, int take)
        {
            var filter = new Filter();
            // The list is unfiltered; the empty filter only supplies paging.
            return Database.Query<LicenseType>("SELECT * FROM licensetype ORDER BY UID" + filter.Page(skip, take), filter.Params);
        }

        public LicenseType GetLicenseType(string LicenseTypeUID)
        {
            return Database.Get<LicenseType>("licensetype", LicenseTypeUID, "License type");
        }

        public int InsertLicenseType(LicenseType licenseType)
        {
            // UID is left out of the columns, so the new row's UID is not taken from the posted
            // object.
            var values = Database.Values(licenseType);
            values.Remove("UID");
            return Database.Insert("licensetype", values);
        }

        public void UpdateLicenseType(LicenseType licenseType)
        {
            var values = Database.Values(licenseType);
            // UID is removed from the columns to set but still picks the row, so an update never
            // changes a type's UID.
            values.Remove("UID");
            Database.Update("licensetype", licenseType.UID, values, "License type " + licenseType.UID);
        }

        public void DeleteLicenseType(string LicenseTypeUID)
        {
            Database.Delete("licensetype", LicenseTypeUID, "License type");
        }

        #endregion

        #region LicenseKey Service

        public string GetLicenseKey(string productGuid, string partnerGuid, string licenseTypeGuid, string organizationId, int count, int mode, DateTime expirationDate)
        {
            // The mode must be an EntityModes value and count at least 1 before anything is
            // signed; otherwise the call fails with InvalidParameter.
            if (!Enum.IsDefined(typeof(EntityModes), mode) || count <= 0)
                throw QUASARENErrorHandler.Fault(ExceptionErrorCode.InvalidParameter, "mode must be an EntityModes value and count positive.");
            // The terms are seven fields joined by |: the product, partner and type Guids, the
            // organization Id as given, count, mode, and the date as yyyy-MM-dd. Only the date
            // part of expirationDate is kept, and the invariant culture keeps the text independent
            // of the server's locale.
            string terms = string.Join("|", Database.Guid(productGuid, "productGuid"), Database.Guid(partnerGuid, "partnerGuid"),
                Database.Guid(licenseTypeGuid, "licenseTypeGuid"), organizationId, count, mode, expirationDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            return Key(terms);
        }

        /// <summary>
        /// The key of the terms, in the one spelling that every spelling of it is stored as.
        /// </summary>
        private static string Key(string terms)
        {
            // Base64url never yields a dot, so the dot splits a key into exactly two parts.
            // Decoding and re-encoding gives the same unpadded text, so a key sent with = padding
            // or with + and / comes back here in one form.
            return Base64(Encoding.UTF8.GetBytes(terms)) + "." + Base64(Sign(terms));
        }

        /// <summary>
        /// The key's terms; a key whose terms do not match their signature answers 400.
        /// </summary>
        public LicenseKeyDisposition GetLicenseKeyDisposition(string licenseKey)
        {
            // A null key becomes the empty string. That decodes to empty terms with a single part
            // and so ends in the fault below.
            string[] parts = (licenseKey ?? "").Split('.');
            try
            {
                // Malformed Base64 throws FormatException, as do the Guid, int and date parses
                // below; each lands in the catch and ends in the same fault.
                string terms = Encoding.UTF8.GetString(FromBase64(parts[0]));
                // The signature is recomputed from the decoded terms and compared before any term
                // is parsed, so a key with any changed byte, or signed under another secret, is
                // refused.
                if (parts.Length == 2 && CryptographicEquals(Sign(terms), FromBase64(parts[1])))
                {
                    string[] term = terms.Split('|');
                    return new LicenseKeyDisposition
                    {
                        LicenseKey = Key(terms), ProductGuid = new Guid(term[0]), PartnerGuid = new Guid(term[1]), LicenseTypeGuid = new Guid(term[2]),
                        OrganizationId = term[3], Count = int.Parse(term[4]), Mode = int.Parse(term[5]),
                        ExpirationDate = DateTime.ParseExact(term[6], "yyyy-MM-dd", CultureInfo.InvariantCulture)
                    };
                }
            }
            catch (FormatException)
            {
            }
            // Every failure path reaches this line: the wrong number of parts, a bad signature, or
            // a format error.
            throw QUASARENErrorHandler.Fault(ExceptionErrorCode.InvalidParameter, "The license key is not valid.");
        }

        /// <summary>
        /// Adds the licences of a valid, unexpired key, read from its LicenseKey, to the
        /// organization whose Id it names; a key is imported once.
        /// </summary>
        public void ImportLicenseKeyWithDisposition(LicenseKeyDisposition licenseKeyDisposition)
        {
            // Only LicenseKey is read from the posted disposition. Every other field comes from
            // the verified key, so edited fields in the post have no effect.
            var key = GetLicenseKeyDisposition(licenseKeyDisposition.LicenseKey);
            // The check compares dates: a key whose date is today in UTC still imports, and one
            // dated yesterday does not.
            if (key.ExpirationDate < DateTime.UtcNow.Date)
                throw QUASARENErrorHandler.Fault(ExceptionErrorCode.InvalidParameter, "The license key has expired.");
            // ExpiresOn is stored as the day after the key's date, so the ExpiresOn > now tests
            // elsewhere keep the licence valid through its whole last day. The organization is
            // found by its Id and the type by its Guid, each through Single. A partner Guid with
            // no row gives a null PartnerUID.
            Database.Execute("INSERT INTO license (OrganizationUID, LicenseTypeUID, PartnerUID, EntityMode, Count, ExpiresOn, LicenseKey) " +
                "VALUES (@Organization, @Type, (SELECT UID FROM partner WHERE Guid = @PartnerGuid), @Mode, @Count, @ExpirationDate, @LicenseKey)",
                new
                {
                    Organization = Database.Single<int>("SELECT UID FROM organization WHERE Id = @OrganizationId", key, "Organization " + key.OrganizationId),
                    Type = Database.Single<int>("SELECT UID FROM licensetype WHERE Guid = @LicenseTypeGuid", key, "License type " + key.LicenseTypeGuid),
                    key.PartnerGuid, key.Mode, key.Count, ExpirationDate = key.ExpirationDate.AddDays(1), key.LicenseKey
                });
        }

        private static byte[] Sign(string terms)
        {
            // The secret is read from licensekeysecret on every call and used as the UTF-8 key of
            // HMAC-SHA256, giving a 32-byte signature. Changing the secret makes every earlier key
            // fail verification.
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(Database.Scalar<string>("SELECT Secret FROM licensekeysecret"))))
                return hmac.ComputeHash(Encoding.UTF8.GetBytes(terms));
        }

        private static bool CryptographicEquals(byte[] a, byte[] b)
        {
            // Lengths are compared first. Then every byte pair is XORed and ORed together, so the
            // work does not stop at the first difference.
            return a.Length == b.Length && a.Zip(b, (x, y) => x ^ y).Aggregate(0, (d, x) => d | x) == 0;
        }

        /// <summary>
        /// URL-safe Base64 without padding, for keys and tokens.
        /// </summary>
        internal static string Base64(byte[] bytes)
        {
            // Example: a 32-byte signature encodes to 44 characters ending in one =, which is
            // trimmed to 43, and + and / become - and _.
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        private static byte[] FromBase64(string text)
        {
            // Restores + and /, then pads to a multiple of 4. Example: 43 characters gives (4 - 3)
            // % 4 = 1 pad; 44 gives (4 - 0) % 4 = 0.
            text = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(text.PadRight(text.Length + (4 - text.Length % 4) % 4, '='));
        }

        #endregion

        #region Licenses

        public List<License> GetLicenses(int organizationUID, int skip, int take)
        {
            // An organizationUID of 0 is passed to the filter as null rather than as a UID.
            var filter = new Filter().Add("l.OrganizationUID = @Organization", "Organization", organizationUID == 0 ? null : (object)organizationUID);
            return Database.Query<License>(LicenseQuery + filter.Where + " ORDER BY l.UID" + filter.Page(skip, take), filter.Params);
        }

        public License GetLicense(string LicenseUID)
        {
            // Database.UID parses the string, and the last argument names the licence in Single's
            // message.
            return Database.Single<License>(LicenseQuery + " WHERE l.UID = @UID", new { UID = Database.UID(LicenseUID, "LicenseUID") }, "License " + LicenseUID);
        }

        public void DeleteLicense(string LicenseUID)
        {
            Database.Delete("license", LicenseUID, "License");
        }

        public void DeleteLicenseNMC(string licenseTypeGuid, string entityMode, string partnerGuid, string organizationUID)
        {
            // The organization and license type are required; the mode, parsed as a number, and
            // the partner are optional. Every licence matching all given conditions is deleted,
            // whatever its expiry.
            var filter = new Filter()
                .Add("OrganizationUID = @Organization", "Organization", Database.UID(organizationUID, "organizationUID"))
                .Add("LicenseTypeUID = (SELECT UID FROM licensetype WHERE Guid = @Type)", "Type", Database.Guid(licenseTypeGuid, "licenseTypeGuid"))
                .Add("EntityMode = @Mode", "Mode", Database.OptionalUID(entityMode, "entityMode"))
                .Add("PartnerUID = (SELECT UID FROM partner WHERE Guid = @Partner)", "Partner", Database.OptionalGuid(partnerGuid, "partnerGuid"));
            Database.Execute("DELETE FROM license" + filter.Where, filter.Params);
        }

        public List<LicenseSummary> GetLicenseSummaries(int organizationUID, string licenseType, int skip, int take)
        {
            var filter = new Filter()
                .Add("l.OrganizationUID = @Organization", "Organization", organizationUID)
                .Add("t.Guid = @Type", "Type", Database.OptionalGuid(licenseType, "licenseType"));
            // Count sums every licence of the type, expired or not, and Granted counts grants on
            // all of the organization's licences of that type. Example: licences of 10 and 5 seats
            // with 3 grants between them give Count 15 and Granted 3. The subquery reads
            // @Organization, which this filter always supplies.
            return Database.Query<LicenseSummary>("SELECT t.UID AS LicenseTypeUID, t.Guid AS LicenseTypeGuid, t.Name AS LicenseTypeName, " +
                "sum(l.Count) AS Count, (SELECT count(*) FROM licensegrant g JOIN license gl ON gl.UID = g.LicenseUID WHERE gl.LicenseTypeUID = t.UID " +
                "AND gl.OrganizationUID = @Organization) AS Granted FROM license l JOIN licensetype t ON t.UID = l.LicenseTypeUID" + filter.Where +
                " GROUP BY t.UID ORDER BY t.UID" + filter.Page(skip, take), filter.Params);
        }

        #endregion

        #region License - Grants

        /// <summary>
        /// The caller's grant of the license type and partner (Guid.Empty: none); without one, a
        /// User licence is granted to the caller when one is free; else null.
        /// </summary>
        public LicenseGrant GetLicenseGrant(string partnerGuid, string licenseTypeGuid)
        {
            var partner = Database.Guid(partnerGuid, "partnerGuid");
            // find lists the caller's unexpired grants of the type and keeps the first whose
            // partner Guid equals partner. It runs again after a successful grant so the new row
            // is returned.
            Func<LicenseGrant> find = () => GetLicenseGrants(null, licenseTypeGuid, null).FirstOrDefault(g => g.PartnerGuid == partner);
            var grant = find();
            // This runs only when the caller has no matching grant. A User-mode seat is requested
            // for the caller, with partner UID 0 for Guid.Empty and otherwise looked up by Guid.
            // siteUID 0 goes unused in User mode, and if no seat is free, grant stays null.
            if (grant == null && GrantLicense(licenseTypeGuid, AuthenticationSvc.Caller.UserUID, (int)EntityModes.User,
                partner == Guid.Empty ? 0 : Database.Single<int>("SELECT UID FROM partner WHERE Guid = @partner", new { partner }, "Partner " + partner), 0))
                grant = find();
            return grant;
        }

        public List<LicenseGrant> GetLicenseGrants(string userUID, string licenseTypeGuid, string partnerGuid)
        {
            var filter = new Filter()
                .Add("lu.UID = @User", "User", Database.OptionalUID(userUID, "userUID") ?? AuthenticationSvc.Caller.UserUID)
                .Add("t.Guid = @Type", "Type", Database.OptionalGuid(licenseTypeGuid, "licenseTypeGuid"))
                .Add("pa.Guid = @Partner", "Partner", Database.OptionalGuid(partnerGuid, "partnerGuid"));
            return Database.Query<LicenseGrant>(LicenseGrantQuery + filter.Where + " ORDER BY g.UID", filter.Params);
        }

        /// <summary>
        /// A licence of the type, mode and partner (0: none) for the user (User), the site (Site)
        /// or the organization (Enterprise); false when none is free and unexpired.
        /// </summary>
        public bool GrantLicense(string licenseType, int userUID, int entityMode, int partnerUID, int siteUID)
        {
            // The seat, including the organization from the user or site, is resolved before the
            // transaction starts.
            var seat = Seat(licenseType, userUID, entityMode, partnerUID, siteUID);
            using (var db = Database.Open())
            using (var transaction = db.BeginTransaction())
            {
                // Holds the organization's licences while their seats are counted and taken.
                db.Execute("SELECT 1 FROM license WHERE OrganizationUID = @Organization FOR UPDATE", seat, transaction);
                // An existing matching grant answers true without writing anything. Leaving the
                // using block without Commit rolls back and releases the lock.
                if (db.ExecuteScalar<bool>("SELECT EXISTS (SELECT 1 FROM licensegrant g JOIN license l ON l.UID = g.LicenseUID WHERE " + SeatMatch + ")", seat, transaction))
                    return true;
                // Picks the unexpired licence with a free seat that expires first. Example:
                // licence A with Count 2 and 2 grants is full, so licence B with Count 5 and 1
                // grant is chosen. The FOR UPDATE above makes a concurrent call for the same
                // organization wait, so two calls cannot both take the last seat.
                int? license = db.Query<int?>("SELECT l.UID FROM license l JOIN licensetype t ON t.UID = l.LicenseTypeUID WHERE t.Guid = @Type AND " +
                    "l.OrganizationUID = @Organization AND l.EntityMode = @Mode AND l.PartnerUID IS NOT DISTINCT FROM @Partner AND l.ExpiresOn > @Now " +
                    "AND l.Count > (SELECT count(*) FROM licensegrant WHERE LicenseUID = l.UID) ORDER BY l.ExpiresOn LIMIT 1", seat, transaction).FirstOrDefault();
                // No licence has a free seat, so the call returns false with nothing written.
                if (license == null)
                    return false;
                db.Execute("INSERT INTO licensegrant (LicenseUID, UserUID, SiteUID) VALUES (@License, @User, @Site)",
                    new { License = license, seat.User, seat.Site }, transaction);
                transaction.Commit();
                return true;
            }
        }

        public bool RevokeLicense(string licenseType, int userUID, int entityMode, int partnerUID, int siteUID)
        {
            // DELETE USING joins each grant to its licence so SeatMatch can test both; grants on
            // expired licences do not match. Returns true when at least one row was deleted.
            return Database.Execute("DELETE FROM licensegrant g USING license l WHERE l.UID = g.LicenseUID AND " + SeatMatch,
                Seat(licenseType, userUID, entityMode, partnerUID, siteUID)) > 0;
        }

        /// <summary>
        /// Expects the aliases g and l. IS NOT DISTINCT FROM makes a null partner, user or site
        /// match only a null column, so a site seat never matches a user's grant.
        /// </summary>
        private const string SeatMatch = "l.LicenseTypeUID = (SELECT UID FROM licensetype WHERE Guid = @Type) AND l.OrganizationUID = @Organization " +
            "AND l.EntityMode = @Mode AND l.PartnerUID IS NOT DISTINCT FROM @Partner AND l.ExpiresOn > @Now " +
            "AND g.UserUID IS NOT DISTINCT FROM @User AND g.SiteUID IS NOT DISTINCT FROM @Site";

        /// <summary>
        /// Parameter object for SeatMatch and the GrantLicense queries; its property names are the
        /// @ names the SQL uses.
        /// </summary>
        private class SeatKey
        {
            public Guid Type { get; set; }
            public int Organization { get; set; }
            public int Mode { get; set; }
            public int? Partner { get; set; }
            public int? User { get; set; }
            public int? Site { get; set; }
            /// <summary>
            /// Set once in Seat, so every query of one call compares expiry with the same instant.
            /// </summary>
            public DateTime Now { get; set; }
        }

        private SeatKey Seat(string licenseType, int userUID, int entityMode, int partnerUID, int siteUID)
        {
            // The mode is checked before any lookup, so an unknown mode fails with
            // InvalidParameter.
            if (!Enum.IsDefined(typeof(EntityModes), entityMode))
                throw QUASARENErrorHandler.Fault(ExceptionErrorCode.InvalidParameter, "entityMode must be an EntityModes value: " + entityMode);
            var mode = (EntityModes)entityMode;
            // Site mode takes the organization from the site and sets only Site. User mode takes
            // it from the user and sets only User. Any other mode takes it from the user and
            // leaves both null, so the grant falls under the organization branch of
            // LicenseGrantQuery.
            return new SeatKey
            {
                Type = Database.Guid(licenseType, "licenseType"), Mode = entityMode, Partner = partnerUID == 0 ? (int?)null : partnerUID, Now = DateTime.UtcNow,
                Organization = mode == EntityModes.Site ? GetSite(siteUID.ToString()).OrganizationUID : GetUser(userUID.ToString()).OrganizationUID,
                User = mode == EntityModes.User ? userUID : (int?)null, Site = mode == EntityModes.Site ? siteUID : (int?)null
            };
        }

        #endregion
    }
}
