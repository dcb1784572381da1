/*
 * Serves user and group records for the user-management service by building SQL over the users,
 * groups and groupenrollment tables and running it through the shared Database helper. Search
 * methods collect optional conditions in a Filter, append its Where clause, order by UID and
 * append its Page clause, so paging follows a fixed order. Enrollment rows link a user to a group
 * and carry a per-user Sequence. Replacing or adding enrollments runs inside one transaction, so
 * the delete and the inserts commit together. Password work goes to AuthenticationSvc, which makes
 * salts and hashes, sets passwords under a workflow and sends reset mail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform.Services
{
    /// <summary>
    /// IUserManagement: users, groups and enrollment.
    /// </summary>
    public partial class UserManagementSvc
    {
        #region User Services

        /// <summary>
        /// Left without its closing parenthesis so each use can add conditions on the joined
        /// license rows (t.Guid, pa.Guid) before closing it. The HasLicense use closes it at once
        /// and compares the EXISTS result with a boolean.
        /// </summary>
        private const string HoldsLicense = "EXISTS (" + LicenseGrantQuery + " WHERE lu.UID = u.UID";

        public List<User> GetUsers(string organizationUID, string siteUID, string groupUID, string roleUID, string login, string firstName, string lastName, string groupName, string siteName, string NPI, string hasLicense, string licenseTypeGuid, string partnerGuid, string hasNHID, string emailAddress, string exactMatch, Int32 skip, Int32 take, string include)
        {
            // Any casing of "true" switches every text filter to exact equality. Any other value,
            // null included, gives case-insensitive substring matching with ILIKE.
            bool exact = "true".Equals(exactMatch, StringComparison.OrdinalIgnoreCase);
            string match = exact ? " = " : " ILIKE ";
            // Wraps the value in % for substring search unless it is null or empty or exact is
            // set. For example, login "smi" becomes "%smi%", while with exactMatch "true" it stays
            // "smi" and is compared with =.
            Func<string, object> pattern = value => string.IsNullOrEmpty(value) || exact ? value : "%" + value + "%";
            // UID and Guid filters always compare exactly, whatever exactMatch says. hasLicense
            // and hasNHID turn empty into null and any other value into whether it equals "true",
            // so "no" asks for users without a license or without an NHID.
            var filter = new Filter()
                .Add("u.OrganizationUID = @OrganizationUID", "OrganizationUID", Database.OptionalUID(organizationUID, "organizationUID"))
                .Add("u.SiteUID = @SiteUID", "SiteUID", Database.OptionalUID(siteUID, "siteUID"))
                .Add("EXISTS (SELECT 1 FROM groupenrollment e WHERE e.UserUID = u.UID AND e.GroupUID = @GroupUID)", "GroupUID", Database.OptionalUID(groupUID, "groupUID"))
                .Add("EXISTS (SELECT 1 FROM groupenrollment e JOIN groups g ON g.UID = e.GroupUID WHERE e.UserUID = u.UID AND g.RoleUID = @RoleUID)", "RoleUID", Database.OptionalUID(roleUID, "roleUID"))
                .Add("EXISTS (SELECT 1 FROM groupenrollment e JOIN groups g ON g.UID = e.GroupUID WHERE e.UserUID = u.UID AND g.Name" + match + "@GroupName)", "GroupName", pattern(groupName))
                .Add("EXISTS (SELECT 1 FROM site s WHERE s.UID = u.SiteUID AND s.Name" + match + "@SiteName)", "SiteName", pattern(siteName))
                .Add("u.Login" + match + "@Login", "Login", pattern(login))
                .Add("u.FirstName" + match + "@FirstName", "FirstName", pattern(firstName))
                .Add("u.LastName" + match + "@LastName", "LastName", pattern(lastName))
                .Add("u.NPI" + match + "@NPI", "NPI", pattern(NPI))
                .Add("u.EmailAddress" + match + "@EmailAddress", "EmailAddress", pattern(emailAddress))
                .Add(HoldsLicense + ") = @HasLicense", "HasLicense",
                    string.IsNullOrEmpty(hasLicense) ? null : (object)"true".Equals(hasLicense, StringComparison.OrdinalIgnoreCase))
                .Add(HoldsLicense + " AND t.Guid = @LicenseTypeGuid)", "LicenseTypeGuid",
                    Database.OptionalGuid(licenseTypeGuid, "licenseTypeGuid"))
                .Add(HoldsLicense + " AND pa.Guid = @PartnerGuid)", "PartnerGuid",
                    Database.OptionalGuid(partnerGuid, "partnerGuid"))
                .Add("(COALESCE(u.NHID, '') <> '') = @HasNHID", "HasNHID", string.IsNullOrEmpty(hasNHID) ? null : (object)"true".Equals(hasNHID, StringComparison.OrdinalIgnoreCase));
            // Ordering by UID gives the paging clause a fixed order, so consecutive pages neither
            // repeat nor skip users.
            return Database.Query<User>("SELECT u.* FROM users u" + filter.Where + " ORDER BY u.UID" + filter.Page(skip, take), filter.Params);
        }

        public int InsertUser(UserPost s)
        {
            var values = Database.Values(s);
            // The plain password is taken out of the column values so it is never written; only
            // its salt and hash are stored.
            values.Remove("Password");
            values["PasswordSalt"] = AuthenticationSvc.NewSalt();
            // Reads the salt stored just above, so the salt must be set first and the same salt is
            // kept beside the hash.
            values["PasswordHash"] = AuthenticationSvc.HashPassword(s.Password, (string)values["PasswordSalt"]);
            return Database.Insert("users", values);
        }

        public void UpdateUser(string userUID, UserPut s)
        {
            Database.Update("users", Database.UID(userUID, "userUID"), Database.Values(s), "User " + userUID);
        }

        /// <summary>
        /// With deleteUserProfile the user's profile, its User-level settings, goes too.
        /// </summary>
        public void DeleteUser(string userUID, bool deleteUserProfile)
        {
            // The integer UID is taken before the delete because the settings query needs it as
            // ObjectId.
            int uid = Database.UID(userUID, "userUID");
            Database.Delete("users", userUID, "User");
            // User-level settings are removed only after the user delete returns, and not in the
            // same transaction.
            if (deleteUserProfile)
                Database.Execute("DELETE FROM setting WHERE Level = 'User' AND ObjectId = @UID", new { UID = uid });
        }

        public User GetUser(string userUID)
        {
            return Database.Get<User>("users", userUID, "User");
        }

        public IEnumerable<GroupEnrollment> GetGroupEnrollmentForUser(string userUID)
        {
            // The returned user is discarded; the call lets GetUser deal with an unknown userUID
            // before the enrollment query runs.
            GetUser(userUID);
            // Rows come ordered by Sequence, with GroupUID breaking ties.
            return Database.Query<GroupEnrollment>(
                "SELECT e.UserUID, e.GroupUID, g.Name AS GroupName, e.Sequence FROM groupenrollment e " +
                "JOIN groups g ON g.UID = e.GroupUID WHERE e.UserUID = @UID ORDER BY e.Sequence, e.GroupUID",
                new { UID = Database.UID(userUID, "userUID") });
        }

        /// <summary>
        /// The user's groups become those given, in their order, numbered from startingSeq.
        /// </summary>
        public IEnumerable<int> UpdateGroupEnrollmentForUser(string userUID, int startingSeq, IEnumerable<int> groupUIDs)
        {
            GetUser(userUID);
            int uid = Database.UID(userUID, "userUID");
            using (var db = Database.Open())
            using (var transaction = db.BeginTransaction())
            {
                // Every enrollment of the user is removed first, so groups left out of the list
                // are dropped; a null list leaves the user in no groups.
                db.Execute("DELETE FROM groupenrollment WHERE UserUID = @UID", new { UID = uid }, transaction);
                // Dapper runs the insert once per element. For startingSeq 5 and groups [12, 7] it
                // writes (12, 5) and (7, 6).
                db.Execute("INSERT INTO groupenrollment (GroupUID, UserUID, Sequence) VALUES (@GroupUID, @UserUID, @Sequence)",
                    (groupUIDs ?? new int[0]).Select((g, i) => new { GroupUID = g, UserUID = uid, Sequence = startingSeq + i }), transaction);
                // Without the commit, the delete and the inserts roll back when the transaction is
                // disposed.
                transaction.Commit();
            }
            // Reads back after the commit, so the answer is the stored group UIDs in Sequence
            // order.
            return GetGroupEnrollmentForUser(userUID).Select(e => e.GroupUID).ToList();
        }

        /// <summary>
        /// True if the login is not available (a user has it), false if it is.
        /// </summary>
        public bool CheckLoginAvailability(string login)
        {
            // Both sides are lowered, so "JSmith" is reported taken when "jsmith" exists.
            return Database.Scalar<bool>("SELECT EXISTS (SELECT 1 FROM users WHERE lower(Login) = lower(@Login))", new { Login = login });
        }

        /// <summary>
        /// Clears the user's lockout date and failed password count.
        /// </summary>
        public void PutPasswordLockout(string userUID)
        {
            // Clears both columns in one statement. The lockout test shows the correct password is
            // accepted again right after.
            Database.Execute("UPDATE users SET LockoutDate = NULL, FailedPasswordCount = 0 WHERE UID = @UID",
                new { UID = Database.UID(userUID, "userUID") }, "User " + userUID);
        }

        /// <summary>
        /// Sets the password of the user with that logon without the current one, under the
        /// AdminChange workflow; passwordNew comes from the body.
        /// </summary>
        public void AdminChangePassword(string application, string computerName, string logon, string passwordNew)
        {
            // The login match ignores case, as in CheckLoginAvailability.
            var user = Database.Single<User>("SELECT * FROM users WHERE lower(Login) = lower(@Login)", new { Login = logon }, "User " + logon);
            // Under AdminChange, the next sign-in reports PasswordExpiredNoOldRequired, as
            // AuthenticationTests shows. In those tests password history still applies, while the
            // minimum age does not stop the change.
            AuthenticationSvc.SetPassword(user.UID, passwordNew, PasswordChangeWorkflow.AdminChange);
        }

        /// <summary>
        /// The password reset mail of GetPasswordResetKey, for a user given by UID.
        /// </summary>
        public void GetAdminPasswordResetKey(string userUID)
        {
            // FindAccount takes a SQL condition on the u alias plus its parameters, so the same
            // lookup can select by UID here.
            var account = AuthenticationSvc.FindAccount("u.UID = @UID", new { UID = Database.UID(userUID, "userUID") });
            // No matching account becomes a NotFound fault naming the UID.
            if (account == null)
                throw QUASARENErrorHandler.Fault(ExceptionErrorCode.NotFound, "User " + userUID + " was not found.");
            AuthenticationSvc.SendResetKey(account);
        }

        public PasswordRules GetPasswordRulesByOrg(string organizationUID)
        {
            // The organization row holds the password rule columns. UID is also aliased to
            // OrganizationUID so the result names its organization.
            return Database.Single<PasswordRules>("SELECT *, UID AS OrganizationUID FROM organization WHERE UID = @UID",
                new { UID = Database.UID(organizationUID, "organizationUID") }, "Organization " + organizationUID);
        }

        #endregion

        #region Group Services

        public List<Group> GetGroups(string organizationUID, string siteUID, string userUID, string name, string roleUID, string hasGrantGuid, Int32 skip, Int32 take, string include)
        {
            // A grant counts when it is on the group itself (ObjectType 3) or on its organization
            // (ObjectType 1). SiteUID keeps groups with at least one enrolled user at that site.
            // Name is matched with ILIKE as given, so any % wildcards come from the caller.
            var filter = GrantFilter(hasGrantGuid, "(gr.ObjectType = 3 AND gr.ObjectUID = g.UID) OR (gr.ObjectType = 1 AND gr.ObjectUID = g.OrganizationUID)")
                .Add("g.OrganizationUID = @OrganizationUID", "OrganizationUID", Database.OptionalUID(organizationUID, "organizationUID"))
                .Add("EXISTS (SELECT 1 FROM groupenrollment e JOIN users u ON u.UID = e.UserUID WHERE e.GroupUID = g.UID AND u.SiteUID = @SiteUID)", "SiteUID", Database.OptionalUID(siteUID, "siteUID"))
                .Add("EXISTS (SELECT 1 FROM groupenrollment e WHERE e.GroupUID = g.UID AND e.UserUID = @UserUID)", "UserUID", Database.OptionalUID(userUID, "userUID"))
                .Add("g.Name ILIKE @Name", "Name", name)
                .Add("g.RoleUID = @RoleUID", "RoleUID", Database.OptionalUID(roleUID, "roleUID"));
            // Ordered by UID so the page clause sees a fixed order.
            return Database.Query<Group>("SELECT g.* FROM groups g" + filter.Where + " ORDER BY g.UID" + filter.Page(skip, take), filter.Params);
        }

        public Int32 InsertGroup(GroupPost groupPostDTO)
        {
            return Database.Insert("groups", Database.Values(groupPostDTO));
        }

        public void UpdateGroup(string GroupUID, GroupPut g)
        {
            Database.Update("groups", Database.UID(GroupUID, "GroupUID"), Database.Values(g), "Group " + GroupUID);
        }

        public void DeleteGroup(string GroupUID)
        {
            Database.Delete("groups", GroupUID, "Group");
        }

        public Group GetGroup(string GroupUID)
        {
            return Database.Get<Group>("groups", GroupUID, "Group");
        }

        public List<int> GetGroupEnrollment(string GroupUID, Int32 skip, Int32 take)
        {
            // The result is discarded; GetGroup deals with an unknown GroupUID before the query
            // runs.
            GetGroup(GroupUID);
            // The Filter has no conditions; it supplies only the parameter bag and the paging
            // clause.
            var filter = new Filter();
            filter.Params.Add("UID", Database.UID(GroupUID, "GroupUID"));
            return Database.Query<int>("SELECT UserUID FROM groupenrollment WHERE GroupUID = @UID ORDER BY UserUID" + filter.Page(skip, take), filter.Params);
        }

        public void UpdateGroupEnrollment(string GroupUID, IEnumerable<int> userUIDs)
        {
            // Passing a delete makes this a replace: the group's current members are removed
            // first, in the same transaction as the inserts.
            Enroll(GroupUID, userUIDs, "DELETE FROM groupenrollment WHERE GroupUID = @GroupUID");
        }

        public void AddGroupEnrollment(string GroupUID, IEnumerable<int> userUIDs)
        {
            // No clearing statement, so existing members stay and the users are added to them.
            Enroll(GroupUID, userUIDs, null);
        }

        public void DeleteGroupEnrollment(string GroupUID, IEnumerable<int> userUIDs)
        {
            GetGroup(GroupUID);
            // The list is sent as an array for ANY; a null list becomes an empty array and deletes
            // nothing.
            Database.Execute("DELETE FROM groupenrollment WHERE GroupUID = @GroupUID AND UserUID = ANY(@UserUIDs)",
                new { GroupUID = Database.UID(GroupUID, "GroupUID"), UserUIDs = (userUIDs ?? new int[0]).ToArray() });
        }

        /// <summary>
        /// Adds the users to the group, each after its own last group, once the clearing statement
        /// (if any) has run.
        /// </summary>
        private void Enroll(string GroupUID, IEnumerable<int> userUIDs, string clear)
        {
            GetGroup(GroupUID);
            int uid = Database.UID(GroupUID, "GroupUID");
            using (var db = Database.Open())
            using (var transaction = db.BeginTransaction())
            {
                // Clearing runs first so the Sequence subquery below sees only the enrollments
                // that remain.
                if (clear != null)
                    db.Execute(clear, new { GroupUID = uid }, transaction);
                // Each user's new Sequence is one past that user's highest, or 0 for a user in no
                // group; a user at 0 and 1 gets 2. ON CONFLICT DO NOTHING skips a row that breaks
                // a unique constraint instead of failing the batch.
                db.Execute("INSERT INTO groupenrollment (GroupUID, UserUID, Sequence) VALUES (@GroupUID, @UserUID, " +
                    "(SELECT COALESCE(MAX(Sequence) + 1, 0) FROM groupenrollment WHERE UserUID = @UserUID)) ON CONFLICT DO NOTHING",
                    (userUIDs ?? new int[0]).Select(u => new { GroupUID = uid, UserUID = u }), transaction);
                transaction.Commit();
            }
        }

        #endregion
    }
}
