/*
 * Serves organizations, sites, partners, products and roles, plus a combined organization and site
 * search, as SQL run through the shared Database helper. Search methods build a Filter of optional
 * conditions, some starting from the grant condition that GrantFilter makes, then order by UID and
 * page with the Filter's clause. Inserts and updates pass the posted object's values through
 * Database.Values and add derived columns where needed: the next SiteID for a site and a Guid for
 * a partner. GetNextSiteID parses a UID and calls a Get method first, so a missing parent is dealt
 * with before its query runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform.Services
{
    /// <summary>
    /// IUserManagement, split into partial files by its regions: organizations, sites, partners,
    /// products, roles and the organization and site search here.
    /// </summary>
    public partial class UserManagementSvc : IUserManagement
    {
        #region Organization Services

        public List<Organization> GetOrganizations(string name, string institutionCode, string id, string npi, string licenseType, string disabled, string hasGrantGuid, string authToken, Int32 skip, Int32 take, string include)
        {
            // A grant counts on the organization itself, on any of its sites or on any of its
            // groups. Name, InstitutionCode, Id and NPI use ILIKE with the value as given.
            // disabled is honoured only as "false", which adds NOT o.Disabled; any other value,
            // "true" included, passes null, as when disabled is not given.
            var filter = GrantFilter(hasGrantGuid, "(gr.ObjectType = 1 AND gr.ObjectUID = o.UID) " +
                    "OR (gr.ObjectType = 2 AND gr.ObjectUID IN (SELECT UID FROM site WHERE OrganizationUID = o.UID)) " +
                    "OR (gr.ObjectType = 3 AND gr.ObjectUID IN (SELECT UID FROM groups WHERE OrganizationUID = o.UID))")
                .Add("o.Name ILIKE @Name", "Name", name)
                .Add("o.InstitutionCode ILIKE @InstitutionCode", "InstitutionCode", institutionCode)
                .Add("o.Id ILIKE @Id", "Id", id)
                .Add("o.NPI ILIKE @NPI", "NPI", npi)
                .Add("o.UID IN (SELECT l.OrganizationUID FROM license l JOIN licensetype t ON t.UID = l.LicenseTypeUID WHERE t.Guid = @LicenseType)",
                    "LicenseType", Database.OptionalGuid(licenseType, "licenseType"))
                .Add("o.UID IN (SELECT OrganizationUID FROM authenticationtoken WHERE TokenGuid = @Token)", "Token", Database.OptionalGuid(authToken, "authToken"))
                .Add("NOT o.Disabled", "Disabled", disabled != null && disabled.Equals("false", StringComparison.OrdinalIgnoreCase) ? (object)false : null);
            var organizations = Database.Query<Organization>(
                "SELECT o.* FROM organization o" + filter.Where + " ORDER BY o.UID" + filter.Page(skip, take), filter.Params);
            // Sites are loaded with one query per organization, ordered by SiteID, and the
            // organization object itself supplies @UID.
            if (Includes(include, "Sites"))
                foreach (var organization in organizations)
                    organization.Sites = Database.Query<Site>("SELECT * FROM site WHERE OrganizationUID = @UID ORDER BY SiteID", organization);
            return organizations;
        }

        public Int32 InsertOrganization(OrganizationPost o)
        {
            return Database.Insert("organization", Database.Values(o));
        }

        public void UpdateOrganization(string organizationUID, OrganizationPut o)
        {
            Database.Update("organization", Database.UID(organizationUID, "organizationUID"), Database.Values(o), "Organization " + organizationUID);
        }

        public void DeleteOrganization(string organizationUID)
        {
            Database.Delete("organization", organizationUID, "Organization");
        }

        public Organization GetOrganization(string organizationUID)
        {
            return Database.Get<Organization>("organization", organizationUID, "Organization");
        }

        #endregion

        #region Product Services

        public List<Product> GetProducts(Int32 skip, Int32 take)
        {
            var filter = new Filter();
            return Database.Query<Product>("SELECT * FROM product ORDER BY UID" + filter.Page(skip, take), filter.Params);
        }

        #endregion

        #region Role Services

        public List<Role> GetRoles(Int32 skip, Int32 take)
        {
            var filter = new Filter();
            return Database.Query<Role>("SELECT * FROM role ORDER BY UID" + filter.Page(skip, take), filter.Params);
        }

        #endregion

        #region Site Services

        public List<Site> GetSites(string name, string organizationUID, string hasGrantGuid, Int32 skip, Int32 take, string include)
        {
            // A site counts as granted when the grant is on the site (ObjectType 2) or on its
            // organization (ObjectType 1). An organizationUID of "0" is treated as no organization
            // filter.
            var filter = GrantFilter(hasGrantGuid, "(gr.ObjectType = 2 AND gr.ObjectUID = s.UID) OR (gr.ObjectType = 1 AND gr.ObjectUID = s.OrganizationUID)")
                .Add("s.Name ILIKE @Name", "Name", name)
                .Add("s.OrganizationUID = @OrganizationUID", "OrganizationUID", organizationUID == "0" ? null : Database.OptionalUID(organizationUID, "organizationUID"));
            return Database.Query<Site>("SELECT s.* FROM site s" + filter.Where + " ORDER BY s.UID" + filter.Page(skip, take), filter.Params);
        }

        public Int32 InsertSite(SitePost s)
        {
            var values = Database.Values(s);
            // SiteID 0 asks for the next free number within the organization.
            if (s.SiteID == 0)
                values["SiteID"] = GetNextSiteID(s.OrganizationUID.ToString());
            return Database.Insert("site", values);
        }

        public void UpdateSite(string siteUID, SitePut s)
        {
            Database.Update("site", Database.UID(siteUID, "siteUID"), Database.Values(s), "Site " + siteUID);
        }

        public void DeleteSite(string siteUID)
        {
            Database.Delete("site", siteUID, "Site");
        }

        public Site GetSite(string siteUID)
        {
            return Database.Get<Site>("site", siteUID, "Site");
        }

        public Int32 GetNextSiteID(string organizationUID)
        {
            // Parses first; then GetOrganization, whose result is discarded, deals with an
            // organization that does not exist.
            int uid = Database.UID(organizationUID, "organizationUID");
            GetOrganization(organizationUID);
            // One past the highest SiteID, so sites 1, 2 and 5 give 6. COALESCE makes the first
            // site of an organization get 1.
            return Database.Scalar<int>("SELECT COALESCE(MAX(SiteID), 0) + 1 FROM site WHERE OrganizationUID = @UID", new { UID = uid });
        }

        #endregion

        #region Partner Services

        public List<Partner> GetPartners(string name, string guid, string orgUID, int skip, int take)
        {
            var filter = new Filter()
                .Add("Name ILIKE @Name", "Name", name)
                .Add("Guid = @Guid", "Guid", Database.OptionalGuid(guid, "guid"))
                .Add("OrganizationUID = @OrganizationUID", "OrganizationUID", Database.OptionalUID(orgUID, "orgUID"));
            return Database.Query<Partner>("SELECT * FROM partner" + filter.Where + " ORDER BY UID" + filter.Page(skip, take), filter.Params);
        }

        public Partner GetPartner(string partnerUID)
        {
            return Database.Get<Partner>("partner", partnerUID, "Partner");
        }

        public int InsertPartner(PartnerPost o)
        {
            var values = Database.Values(o);
            // A posted Guid is kept; null gets a new one.
            values["Guid"] = o.Guid ?? Guid.NewGuid();
            return Database.Insert("partner", values);
        }

        public void UpdatePartner(string partnerUID, PartnerPut o)
        {
            Database.Update("partner", Database.UID(partnerUID, "partnerUID"), Database.Values(o), "Partner " + partnerUID);
        }

        public void DeletePartner(string partnerUID)
        {
            Database.Delete("partner", partnerUID, "Partner");
        }

        #endregion

        #region Full Text Search

        public List<OrganizationAndSiteSearchInfo> GetOrganizationSiteAll(string npi, string city, string state, string zipCode, string entityName, Int32 skip, Int32 take)
        {
            // NPI must equal the organization's or a site's NPI. ZipCode uses case-sensitive LIKE
            // with no wildcards added. Only entityName is wrapped in %, so "clinic" matches "North
            // Clinic".
            var filter = new Filter()
                .Add("(o.NPI = @NPI OR s.NPI = @NPI)", "NPI", npi)
                .Add("((o.City ILIKE @City AND o.State ILIKE @State) OR (s.City ILIKE @City AND s.State ILIKE @State))", "City", city)
                .Add("(o.ZipCode LIKE @ZipCode OR s.ZipCode LIKE @ZipCode)", "ZipCode", zipCode)
                .Add("(o.Name ILIKE @EntityName OR s.Name ILIKE @EntityName)", "EntityName", entityName == null ? null : "%" + entityName + "%");
            // The City condition also uses @State, so State is always added as a parameter, even
            // when null, and only narrows the search when a city is given.
            filter.Params.Add("State", state);
            // The LEFT JOIN gives one row per site, or one with null site columns, while only
            // organization columns are selected, so one organization can appear several times.
            var rows = Database.Query<OrganizationAndSiteSearchInfo>(
                "SELECT o.Name AS OrganizationName, o.UID AS OrganizationUID, o.Id AS OrganizationID, " +
                "o.Address1 AS OrganizationAddress1, o.Address2 AS OrganizationAddress2, o.City AS OrganizationCity, " +
                "o.State AS OrganizationState, o.ZipCode AS OrganizationZip, o.Email AS OrganizationContactEmail " +
                "FROM organization o LEFT JOIN site s ON s.OrganizationUID = o.UID" + filter.Where + " ORDER BY o.UID",
                filter.Params);
            // Rows the comparer counts equal are collapsed in memory before paging, so an
            // organization with three matching sites takes one place in a page; paging in SQL
            // would count each joined row. A negative skip counts as 0.
            var found = rows.Distinct(new OrganizationAndSiteSearchInfoComparer()).Skip(Math.Max(0, skip));
            // A take of 0 or less returns every remaining row.
            return (take > 0 ? found.Take(take) : found).ToList();
        }

        #endregion
    }
}
