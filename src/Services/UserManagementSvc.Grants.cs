/*
 * Answers whether the caller holds a grant on an object, and lists, adds and removes grants,
 * privileges and role-privilege maps. Every grant check goes through Holds, an EXISTS test over
 * the grants table. It matches the caller directly or through any group in groupenrollment,
 * together with either a global grant or the object conditions the caller builds. Can runs that
 * test for one object, and Grants runs Can once per listed row to fill CanRevoke. The caller's UID
 * is read from AuthenticationSvc.Caller on each call. List queries join a Filter's WHERE text and
 * paging with a fixed ORDER BY, so pages come back in a stable order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform.Services
{
    /// <summary>
    /// IUserManagement: grants, the "can modify" questions, privileges and role-privilege maps.
    /// </summary>
    public partial class UserManagementSvc
    {
        /// <summary>
        /// These are matched against grants.GrantGuid. ModifyGrant gates the modify checks and
        /// revoking, DeleteGrant gates the delete checks, and CreateUserGrant gates creating users
        /// in a group.
        /// </summary>
        private static readonly Guid ModifyGrant = new Guid("8a7c1e90-3b54-4d0e-9f1a-6c2b5d8e4f01");
        private static readonly Guid DeleteGrant = new Guid("8a7c1e90-3b54-4d0e-9f1a-6c2b5d8e4f02");
        private static readonly Guid CreateUserGrant = new Guid("8a7c1e90-3b54-4d0e-9f1a-6c2b5d8e4f03");

        /// <summary>
        /// Returns every grant row with its definition's name as GrantName. Callers append WHERE,
        /// ORDER BY and paging, so the aliases gr and d must stay as they are.
        /// </summary>
        private const string GrantQuery = "SELECT gr.*, d.Name AS GrantName FROM grants gr JOIN grantdefinition d ON d.Guid = gr.GrantGuid";

        /// <summary>
        /// The condition that the caller (@Me) holds the grant @Grant, itself or through a group it
        /// belongs to, globally or on one of the objects.
        /// </summary>
        private static string Holds(string objects)
        {
            // The objects text is spliced into the final OR and must use the alias gr. The query
            // must supply @Grant and @Me, plus any parameter that objects names. A row with
            // ObjectType 0 matches whatever the object is.
            return "EXISTS (SELECT 1 FROM grants gr WHERE gr.GrantGuid = @Grant AND (gr.UserUID = @Me OR gr.GroupUID IN " +
                "(SELECT e.GroupUID FROM groupenrollment e WHERE e.UserUID = @Me)) AND (gr.ObjectType = 0 OR " + objects + "))";
        }

        private static Filter GrantFilter(string hasGrantGuid, string objects)
        {
            // Add is given only the @Grant parameter, so @Me, which the condition also uses, is
            // put into Params afterwards.
            var filter = new Filter().Add(Holds(objects), "Grant", Database.OptionalGuid(hasGrantGuid, "hasGrantGuid"));
            filter.Params.Add("Me", AuthenticationSvc.Caller.UserUID);
            return filter;
        }

        private static bool Can(Guid grant, ObjectType type, int uid)
        {
            // A grant on the object itself counts. For a site or group, a grant of object type 1
            // on its owning organization also counts. Example: for site 7 whose OrganizationUID is
            // 3, the caller passes with a grant on site 7, a type-1 grant on 3, or a global grant.
            string objects = "(gr.ObjectType = @Type AND gr.ObjectUID = @UID)";
            if (type == ObjectType.Site)
                objects += " OR (gr.ObjectType = 1 AND gr.ObjectUID = (SELECT OrganizationUID FROM site WHERE UID = @UID))";
            else if (type == ObjectType.Group)
                objects += " OR (gr.ObjectType = 1 AND gr.ObjectUID = (SELECT OrganizationUID FROM groups WHERE UID = @UID))";
            // Type is sent as a short, the form in which ObjectType is compared in every filter of
            // this class.
            return Database.Scalar<bool>("SELECT " + Holds(objects),
                new { Grant = grant, Me = AuthenticationSvc.Caller.UserUID, Type = (short)type, UID = uid });
        }

        private static ObjectType ParseObjectType(string objectType)
        {
            ObjectType parsed;
            // TryParse accepts a member name in any case or a number, so the IsDefined test is
            // what rejects a number that names no member.
            if (!Enum.TryParse(objectType, true, out parsed) || !Enum.IsDefined(typeof(ObjectType), parsed))
                throw QUASARENErrorHandler.Fault(ExceptionErrorCode.InvalidParameter, "objectType must be an ObjectType: " + objectType);
            return parsed;
        }

        #region Can modify

        /// <summary>
        /// Each check below takes the UID from the record that the matching Get method returns. It
        /// then asks Can about the caller's modify, delete or create-user grant on that UID. For
        /// sites and groups, a grant on the owning organization also answers true.
        /// </summary>
        public bool GetCanModifyOrganization(string OrganizationUID)
        {
            return Can(ModifyGrant, ObjectType.Organization, GetOrganization(OrganizationUID).UID);
        }

        public bool GetCanDeleteOrganization(string OrganizationUID)
        {
            return Can(DeleteGrant, ObjectType.Organization, GetOrganization(OrganizationUID).UID);
        }

        public bool GetCanModifySite(string SiteUID)
        {
            return Can(ModifyGrant, ObjectType.Site, GetSite(SiteUID).UID);
        }

        public bool GetCanDeleteSite(string SiteUID)
        {
            return Can(DeleteGrant, ObjectType.Site, GetSite(SiteUID).UID);
        }

        public bool GetCanModifyGroup(string GroupUID)
        {
            return Can(ModifyGrant, ObjectType.Group, GetGroup(GroupUID).UID);
        }

        public bool GetCanDeleteGroup(string GroupUID)
        {
            return Can(DeleteGrant, ObjectType.Group, GetGroup(GroupUID).UID);
        }

        /// <summary>
        /// Create-user is checked on the group, so a global grant or a type-1 grant on the group's
        /// organization also allows it.
        /// </summary>
        public bool GetCanCreateUserInGroup(string GroupUID)
        {
            return Can(CreateUserGrant, ObjectType.Group, GetGroup(GroupUID).UID);
        }

        #endregion

        #region Grant Services

        public List<GrantDefinition> GetGrantDefinitions()
        {
            // Returns all definitions, unpaged, in UID order.
            return Database.Query<GrantDefinition>("SELECT * FROM grantdefinition ORDER BY UID");
        }

        public void InsertGrants(IEnumerable<GrantPost> grants)
        {
            // Dapper runs the INSERT once per element of grants on the one connection. ON CONFLICT
            // DO NOTHING skips a row that breaks a unique constraint instead of failing it.
            using (var db = Database.Open())
                db.Execute("INSERT INTO grants (GrantGuid, ObjectType, ObjectUID, UserUID, GroupUID) " +
                    "VALUES (@GrantGuid, @ObjectType, @ObjectUID, @UserUID, @GroupUID) ON CONFLICT DO NOTHING", grants);
        }

        public void DeleteGrants(IEnumerable<GrantPost> grants)
        {
            // IS NOT DISTINCT FROM lets a null UserUID or GroupUID in the post match a null
            // column, which = never does. So a grant to a group is found by sending UserUID as
            // null.
            using (var db = Database.Open())
                db.Execute("DELETE FROM grants WHERE GrantGuid = @GrantGuid AND ObjectType = @ObjectType AND ObjectUID = @ObjectUID " +
                    "AND UserUID IS NOT DISTINCT FROM @UserUID AND GroupUID IS NOT DISTINCT FROM @GroupUID", grants);
        }

        /// <summary>
        /// The grants that the filter selects, each with whether the caller may revoke it.
        /// </summary>
        private static List<GrantWithRevoke> Grants(Filter filter, int skip, int take)
        {
            // The filter's parameters fill both its WHERE text and its paging.
            var grants = Database.Query<GrantWithRevoke>(GrantQuery + filter.Where + " ORDER BY gr.UID" + filter.Page(skip, take), filter.Params);
            // CanRevoke is whether the caller holds the modify grant on the grant's own object,
            // checked with one Can query per row. A global modify grant therefore makes it true
            // for every row.
            foreach (var grant in grants)
                grant.CanRevoke = Can(ModifyGrant, grant.ObjectType, grant.ObjectUID);
            return grants;
        }

        public List<GrantWithRevoke> GetObjectGrants(string objectType, string objectUID, Int32 skip, Int32 take)
        {
            // Type and UID are both parsed with the strict helpers rather than the Optional ones,
            // so each request must name both.
            return Grants(new Filter()
                .Add("gr.ObjectType = @Type", "Type", (short)ParseObjectType(objectType))
                .Add("gr.ObjectUID = @UID", "UID", Database.UID(objectUID, "objectUID")), skip, take);
        }

        public List<GrantWithRevoke> GetGlobalGrants(string grantGuid, string principalGroupUID, string principalUserUID, Int32 skip, Int32 take)
        {
            // @Global is not read by the condition. The fixed test gr.ObjectType = 0 keeps the
            // list to global grants, and each optional argument narrows it further.
            return Grants(new Filter()
                .Add("gr.ObjectType = 0", "Global", 0)
                .Add("gr.GrantGuid = @Grant", "Grant", Database.OptionalGuid(grantGuid, "grantGuid"))
                .Add("gr.GroupUID = @GroupUID", "GroupUID", Database.OptionalUID(principalGroupUID, "principalGroupUID"))
                .Add("gr.UserUID = @UserUID", "UserUID", Database.OptionalUID(principalUserUID, "principalUserUID")), skip, take);
        }

        public List<GrantWithRevoke> GetGroupGrants(string groupUID, Int32 skip, Int32 take)
        {
            return Grants(new Filter().Add("gr.GroupUID = @GroupUID", "GroupUID", Database.UID(groupUID, "groupUID")), skip, take);
        }

        public List<GrantWithRevoke> GetUserGrants(string userUID, Int32 skip, Int32 take)
        {
            return Grants(new Filter().Add("gr.UserUID = @UserUID", "UserUID", Database.UID(userUID, "userUID")), skip, take);
        }

        /// <summary>
        /// The grants the caller holds, itself or through its groups, for the object type and UID.
        /// </summary>
        public List<Grant> GetMyGrants(string objectType, string objectUID, Int32 skip, Int32 take)
        {
            // Uses the same principal test as Holds (the caller directly or through
            // groupenrollment) but with no grant or object limit. An empty objectType is passed as
            // null instead of being parsed. Unlike Grants, no CanRevoke is computed.
            var filter = new Filter()
                .Add("(gr.UserUID = @Me OR gr.GroupUID IN (SELECT e.GroupUID FROM groupenrollment e WHERE e.UserUID = @Me))", "Me", AuthenticationSvc.Caller.UserUID)
                .Add("gr.ObjectType = @Type", "Type", string.IsNullOrEmpty(objectType) ? null : (object)(short)ParseObjectType(objectType))
                .Add("gr.ObjectUID = @UID", "UID", Database.OptionalUID(objectUID, "objectUID"));
            return Database.Query<Grant>(GrantQuery + filter.Where + " ORDER BY gr.UID" + filter.Page(skip, take), filter.Params);
        }

        #endregion

        #region Privileges

        public List<PrivilegeDefinition> GetPrivilegeDefinitions(string productGuid, string roleUID, Int32 skip, Int32 take)
        {
            // The product is matched by its Guid through the product table, and the role by
            // membership in roleprivilegemap. Results sort by name.
            var filter = new Filter()
                .Add("d.fkProduct = (SELECT UID FROM product WHERE Guid = @Product)", "Product", Database.OptionalGuid(productGuid, "productGuid"))
                .Add("d.ID IN (SELECT PrivilegeDefinition FROM roleprivilegemap WHERE Role = @Role)", "Role", Database.OptionalUID(roleUID, "roleUID"));
            return Database.Query<PrivilegeDefinition>("SELECT d.* FROM privilegedefinition d" + filter.Where + " ORDER BY d.Name" + filter.Page(skip, take), filter.Params);
        }

        public List<Privilege> GetMyPrivileges(string productGuid, string privilegeGuid, Int32 skip, Int32 take)
        {
            // Privilege rows are matched through fkGroup only, so these are the privileges of
            // groups the caller is enrolled in.
            var filter = new Filter()
                .Add("p.fkGroup IN (SELECT e.GroupUID FROM groupenrollment e WHERE e.UserUID = @Me)", "Me", AuthenticationSvc.Caller.UserUID)
                .Add("p.fkPrivilegeDefinitionID IN (SELECT d.ID FROM privilegedefinition d JOIN product pr ON pr.UID = d.fkProduct WHERE pr.Guid = @Product)",
                    "Product", Database.OptionalGuid(productGuid, "productGuid"))
                .Add("p.fkPrivilegeDefinitionID = @Privilege", "Privilege", Database.OptionalGuid(privilegeGuid, "privilegeGuid"));
            return Database.Query<Privilege>("SELECT p.* FROM privilege p" + filter.Where + " ORDER BY p.UID" + filter.Page(skip, take), filter.Params);
        }

        public List<Privilege> GetGroupPrivileges(string groupuid, Int32 skip, Int32 take)
        {
            // The group string is resolved through GetGroup, and its UID is what the filter
            // compares.
            var filter = new Filter().Add("fkGroup = @Group", "Group", GetGroup(groupuid).UID);
            return Database.Query<Privilege>("SELECT * FROM privilege" + filter.Where + " ORDER BY UID" + filter.Page(skip, take), filter.Params);
        }

        public void InsertPrivileges(string groupuid, IEnumerable<PrivilegePost> privileges)
        {
            // The group is resolved once, before the connection opens, and the same UID is paired
            // with each post. Dapper then inserts one row per post.
            int group = GetGroup(groupuid).UID;
            using (var db = Database.Open())
                db.Execute("INSERT INTO privilege (fkPrivilegeDefinitionID, fkGroup) VALUES (@PrivilegeGuid, @Group)",
                    privileges.Select(p => new { p.PrivilegeGuid, Group = group }));
        }

        /// <summary>
        /// A privilege sent with its UID deletes that privilege; one without deletes all of the
        /// group's privileges with its PrivilegeGuid.
        /// </summary>
        public void DeletePrivileges(string groupuid, IEnumerable<PrivilegePost> privileges)
        {
            // Example: a post with UID 12 deletes row 12 only if it belongs to this group. A post
            // with UID 0 and PrivilegeGuid X deletes every row of the group with that definition.
            // The fkGroup test keeps both forms inside the group.
            int group = GetGroup(groupuid).UID;
            using (var db = Database.Open())
                db.Execute("DELETE FROM privilege WHERE fkGroup = @Group AND (UID = @UID OR (@UID = 0 AND fkPrivilegeDefinitionID = @PrivilegeGuid))",
                    privileges.Select(p => new { p.UID, p.PrivilegeGuid, Group = group }));
        }

        public List<RolePrivilegeMap> GetRolePrivilegeMaps(Int32 skip, Int32 take)
        {
            // The empty filter is made only for its paging text and parameters.
            var filter = new Filter();
            return Database.Query<RolePrivilegeMap>("SELECT * FROM roleprivilegemap ORDER BY Role, PrivilegeDefinition" + filter.Page(skip, take), filter.Params);
        }

        #endregion
    }
}
