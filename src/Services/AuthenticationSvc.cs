/*
 * Authenticates callers and manages passwords against the database through the Database helper.
 * Every non-open request reaches Identify, which resolves a Bearer session token or checks Basic
 * credentials through SignIn and stores the resulting SessionInfo in the operation's message
 * properties, where Caller reads it back. ValidateCredentials signs in by password or by an NTLM
 * or Token credential, and StartSession then writes a session row. Password changes and mailed
 * reset keys end in SetPassword, which checks the organization's rules, archives the old hash and
 * stores a new salted PBKDF2 hash in one transaction.
 */
using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Text;
using Dapper;
using QUASAREN.Platform.Constants;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform.Services
{
    /// <summary>
    /// Sign-in and passwords: IAuthentication's two operations are IAuthenticationV2's, and
    /// ITrustedAuthentication signs in by a credential. The host asks Identify for the caller of
    /// every other operation.
    /// </summary>
    public class AuthenticationSvc : IAuthentication, IAuthenticationV2, ITrustedAuthentication
    {
        /// <summary>
        /// Every session, by password or by credential, expires this many minutes after
        /// StartSession creates it; Identify refuses it afterwards.
        /// </summary>
        public const int SessionMinutes = 60;
        /// <summary>
        /// Validate refuses anything longer, before any other rule.
        /// </summary>
        public const int PasswordMaxLength = 128;
        /// <summary>
        /// Key under which Identify stores the caller in the incoming message properties; Caller
        /// reads the same key.
        /// </summary>
        private const string CallerProperty = "QUASARENCaller";

        /// <summary>
        /// A user's row with what sign-in and the password rules need.
        /// </summary>
        internal class Account : PasswordRules
        {
            /// <summary>
            /// Account inherits every PasswordRules member, so AccountQuery's o.* columns fill the
            /// organization's rules and its u.* aliases fill these user members in one row.
            /// </summary>
            public int UserUID { get; set; }
            public string Login { get; set; }
            public string PasswordHash { get; set; }
            public string PasswordSalt { get; set; }
            public DateTime PasswordChanged { get; set; }
            public bool MustChangePassword { get; set; }
            public int FailedPasswordCount { get; set; }
            /// <summary>
            /// Set when failures reach the lockout threshold; SignIn refuses sign-in until this
            /// time plus PasswordLockoutDurationMinutes has passed.
            /// </summary>
            public DateTime? LockoutDate { get; set; }
            public string OrganizationName { get; set; }
        }

        /// <summary>
        /// Disabled users and users of disabled organizations never match, so they can neither sign
        /// in nor request a reset key; the trailing AND expects FindAccount's condition to follow.
        /// </summary>
        private const string AccountQuery =
            "SELECT o.*, o.UID AS OrganizationUID, o.Name AS OrganizationName, u.UID AS UserUID, u.Login, u.PasswordHash, u.PasswordSalt, " +
            "u.PasswordChanged, u.MustChangePassword, u.FailedPasswordCount, u.LockoutDate FROM users u " +
            "JOIN organization o ON o.UID = u.OrganizationUID WHERE NOT u.Disabled AND NOT o.Disabled AND ";

        #region Caller

        /// <summary>
        /// The caller of the running operation, as the host identified it.
        /// </summary>
        public static SessionInfo Caller
        {
            get
            {
                // No caller is stored for open operations, so there this returns null.
                object caller;
                OperationContext.Current.IncomingMessageProperties.TryGetValue(CallerProperty, out caller);
                return (SessionInfo)caller;
            }
        }

        /// <summary>
        /// The caller that the Authorization header names: Basic login and password, or Bearer
        /// and a session token. Anything else answers 401.
        /// </summary>
        public static void Identify(string authorization)
        {
            SessionInfo caller = null;
            // Bearer is matched case-insensitively, and the token is whatever follows its 7
            // characters, trimmed.
            if (authorization != null && authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                // Closed sessions are excluded in SQL; expiry is checked below so that a timed-out
                // session can be audited.
                caller = Database.Query<SessionInfo>(SessionSvc.SessionQuery + " WHERE s.SessionToken = @Token AND NOT s.Closed",
                    new { Token = authorization.Substring(7).Trim() }).FirstOrDefault();
                // A session whose Expires equals the current time already counts as expired.
                if (caller != null && caller.Expires <= DateTime.UtcNow)
                {
                    DiagnosticsSvc.Audit(caller, PlatformAuditEventCode.SessionTimedOut, caller.Login);
                    caller = null;
                }
            }
            else
            {
                // Anything but Bearer goes to SignIn, which throws 401 itself on a missing or
                // non-Basic header, so caller is never null on this path.
                var account = SignIn(authorization);
                caller = new SessionInfo { UserUID = account.UserUID, Login = account.Login, OrganizationUID = account.OrganizationUID, OrganizationName = account.OrganizationName };
            }
            if (caller == null)
                throw NotAuthenticated("The session token is unknown, closed or expired.");
            OperationContext.Current.IncomingMessageProperties[CallerProperty] = caller;
        }

        /// <summary>
        /// The 401 of a refused sign-in, which is audited.
        /// </summary>
        private static FaultException<QUASARENExceptionDetail> NotAuthenticated(string why, string login = "", int user = 0)
        {
            // Audits before building the fault; login defaults to empty and user to 0 when the
            // account is unknown.
            DiagnosticsSvc.Audit(new SessionInfo { UserUID = user, Login = login }, PlatformAuditEventCode.SessionRefused, login, why);
            return QUASARENErrorHandler.Fault(ExceptionErrorCode.NotAuthenticated, why);
        }

        /// <summary>
        /// Checks the Basic login and password. A wrong password counts toward the organization's
        /// lockout; a locked user is refused until PasswordLockoutDurationMinutes have passed.
        /// </summary>
        private static Account SignIn(string authorization)
        {
            if (authorization == null || !authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                throw NotAuthenticated("The Authorization header names no caller.");
            string[] credentials;
            try
            {
                // Splits at the first colon only, so a password may contain colons: a decoded
                // ann:p:q gives login ann and password p:q.
                credentials = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6).Trim())).Split(new[] { ':' }, 2);
            }
            catch (FormatException)
            {
                throw NotAuthenticated("The Basic credentials are not Base64.");
            }
            // The login lookup runs before the part count is checked, so a header with no colon
            // still names a login for the audit.
            var account = FindAccount("lower(u.Login) = lower(@Login)", new { Login = credentials[0] });
            if (account == null || credentials.Length < 2)
                throw NotAuthenticated("The login or password is wrong.", credentials[0]);
            var now = DateTime.UtcNow;
            // Locked at 10:00 with a 30-minute duration, sign-in is refused until 10:30; a zero
            // duration ends the lockout at once.
            if (account.LockoutDate.HasValue && account.LockoutDate.Value.AddMinutes(account.PasswordLockoutDurationMinutes) > now)
                throw NotAuthenticated("The user is locked out.", account.Login, account.UserUID);
            if (HashPassword(credentials[1], account.PasswordSalt) != account.PasswordHash)
            {
                // With a threshold of 3 and 2 earlier failures, this failure makes 3 and sets
                // LockoutDate to now; a threshold of 0 never locks, and below the threshold
                // LockoutDate is written as null.
                bool locks = account.PasswordLockoutAfterHowManyAttempts > 0 && account.FailedPasswordCount + 1 >= account.PasswordLockoutAfterHowManyAttempts;
                // The count is incremented in SQL rather than from the value read, so concurrent
                // failures each add one.
                Database.Execute("UPDATE users SET FailedPasswordCount = FailedPasswordCount + 1, LockoutDate = @Lockout WHERE UID = @UserUID",
                    new { account.UserUID, Lockout = locks ? now : (DateTime?)null });
                throw NotAuthenticated("The login or password is wrong.", account.Login, account.UserUID);
            }
            // A correct password clears failures and lockout; the update runs only when there is
            // something to clear.
            if (account.FailedPasswordCount != 0 || account.LockoutDate.HasValue)
                Database.Execute("UPDATE users SET FailedPasswordCount = 0, LockoutDate = NULL WHERE UID = @UserUID", account);
            return account;
        }

        internal static Account FindAccount(string condition, object param)
        {
            // Only the first row is used; condition is appended to the SQL text, while the values
            // travel as parameters.
            return Database.Query<Account>(AccountQuery + condition, param).FirstOrDefault();
        }

        #endregion

        /// <summary>
        /// IAuthenticationV2's password sign-in: SignIn checks the Basic header, then StartSession
        /// opens the session.
        /// </summary>
        public SessionInfo ValidateCredentials(string location, string productGuid, string reliableReads)
        {
            // reliableReads asks for the reliable backend of a replicated database; this one is not
            // replicated, so it changes nothing.
            return StartSession(SignIn(WebOperationContext.Current.IncomingRequest.Headers["Authorization"]), location, productGuid);
        }

        /// <summary>
        /// Trusted sign-in: a session, without a password, for the user whose credential the
        /// Authorization header names: "NTLM DOMAIN\\username" or "Token token".
        /// </summary>
        public SessionInfo ValidateCredentials(string location, string productGuid)
        {
            // A missing header becomes empty so the prefix tests below cannot throw; it then
            // matches neither form and answers 401.
            string authorization = WebOperationContext.Current.IncomingRequest.Headers["Authorization"] ?? "";
            Account account = null;
            string[] ntlm = authorization.StartsWith("NTLM ", StringComparison.OrdinalIgnoreCase) ? authorization.Substring(5).Trim().Split(new[] { '\\' }, 2) : null;
            if (ntlm != null && ntlm.Length == 2)
                account = FindAccount("u.UID IN (SELECT c.UserUID FROM credentialntlm c JOIN domain d ON d.UID = c.DomainUID " +
                    "WHERE lower(d.Name) = lower(@Domain) AND lower(c.Username) = lower(@Username))", new { Domain = ntlm[0], Username = ntlm[1] });
            else if (authorization.StartsWith("Token ", StringComparison.OrdinalIgnoreCase))
                account = FindAccount("u.UID IN (SELECT UserUID FROM credentialtoken WHERE Token = @Token)", new { Token = authorization.Substring(6).Trim() });
            if (account == null)
                throw NotAuthenticated("The credential is unknown.", authorization);
            return StartSession(account, location, productGuid);
        }

        /// <summary>
        /// A new session for the account; the product is productGuid, else the QUASARENProduct
        /// header.
        /// </summary>
        internal static SessionInfo StartSession(Account account, string location, string productGuid)
        {
            // An explicit productGuid takes precedence over the product header; when both are
            // empty, ProductGuid stays null.
            productGuid = productGuid ?? WebOperationContext.Current.IncomingRequest.Headers[QUASARENHttpHeaderKeys.ProductIdentification];
            var now = DateTime.UtcNow;
            string token = NewToken();
            // Expires is Created plus SessionMinutes, so a session created at 09:00 expires at
            // 10:00.
            Database.Execute("INSERT INTO session (SessionToken, UserUID, ProductGuid, Location, Created, Expires) VALUES (@Token, @UserUID, @Product, @Location, @Now, @Expires)",
                new { Token = token, account.UserUID, Product = string.IsNullOrEmpty(productGuid) ? (Guid?)null : Database.Guid(productGuid, "productGuid"), Location = location, Now = now, Expires = now.AddMinutes(SessionMinutes) });
            // Read back through SessionQuery, so the reply has the same shape that Identify later
            // loads for a Bearer token.
            var session = Database.Query<SessionInfo>(SessionSvc.SessionQuery + " WHERE s.SessionToken = @Token", new { Token = token }).Single();
            DiagnosticsSvc.Audit(session, PlatformAuditEventCode.SessionStart, account.Login);
            // PasswordExpireDays when positive, else PasswordMaxAgeDays: values of 0 and 90 give
            // 90, so a password changed 91 days ago reports PasswordExipred.
            int expireDays = account.PasswordExpireDays > 0 ? account.PasswordExpireDays : account.PasswordMaxAgeDays;
            // A forced first-login change takes precedence over expiry; otherwise
            // PasswordChangeStatus keeps its default.
            if (account.ChangePasswordOnFirstLogin && account.MustChangePassword)
                session.PasswordChangeStatus = PasswordChangeStatusEnum.PasswordExpiredNoOldRequired;
            else if (expireDays > 0 && account.PasswordChanged.AddDays(expireDays) < now)
                session.PasswordChangeStatus = PasswordChangeStatusEnum.PasswordExipred;
            return session;
        }

        public bool ChangePassword(string newPwd)
        {
            // Caller is the identified user, so users change only their own password; NormalChange
            // brings in the minimum-age rule.
            SetPassword(Caller.UserUID, newPwd, PasswordChangeWorkflow.NormalChange);
            return true;
        }

        public PasswordRules GetPasswordRulesByLogin(string quasarenLogin)
        {
            var account = FindAccount("lower(u.Login) = lower(@Login)", new { Login = quasarenLogin });
            if (account == null)
                throw QUASARENErrorHandler.Fault(ExceptionErrorCode.NotFound, "User " + quasarenLogin + " was not found.");
            // Passes the organization's UID on as text; an unknown login has already answered 404.
            return new UserManagementSvc().GetPasswordRulesByOrg(account.OrganizationUID.ToString());
        }

        #region Passwords

        /// <summary>
        /// Sets the password when it meets the organization's rules under the workflow, else
        /// answers 400 naming the failed PasswordValidationEnum rule. Only the user's own change
        /// clears MustChangePassword; an administrator's sets it.
        /// </summary>
        internal static void SetPassword(int userUID, string newPwd, PasswordChangeWorkflow workflow)
        {
            var account = FindAccount("u.UID = @UID", new { UID = userUID });
            if (account == null)
                throw QUASARENErrorHandler.Fault(ExceptionErrorCode.NotFound, "User " + userUID + " was not found.");
            // A null password is validated as an empty string.
            var result = Validate(account, newPwd ?? "", workflow);
            if (result != PasswordValidationEnum.Success)
            {
                var fault = QUASARENErrorHandler.Fault(ExceptionErrorCode.InvalidParameter, result.ToString());
                // ExtendedErrorCode carries the numeric PasswordValidationEnum value alongside its
                // name in Description.
                fault.Detail.ExtendedErrorCode = (int)result;
                throw fault;
            }
            string salt = NewSalt();
            using (var db = Database.Open())
            using (var transaction = db.BeginTransaction())
            {
                // The outgoing hash and salt are archived first from the account row, and the
                // update follows in the same transaction, so history and current password change
                // together or not at all.
                db.Execute("INSERT INTO passwordhistory (UserUID, PasswordHash, PasswordSalt, Changed) VALUES (@UserUID, @PasswordHash, @PasswordSalt, @PasswordChanged)", account, transaction);
                // Must is true only for AdminChange, so NormalChange and ForgotPassword clear it;
                // any new password also resets the failure count and lockout.
                db.Execute("UPDATE users SET PasswordHash = @Hash, PasswordSalt = @Salt, PasswordChanged = @Now, MustChangePassword = @Must, " +
                    "FailedPasswordCount = 0, LockoutDate = NULL WHERE UID = @UID",
                    new { Hash = HashPassword(newPwd, salt), Salt = salt, Now = DateTime.UtcNow, Must = workflow == PasswordChangeWorkflow.AdminChange, UID = account.UserUID }, transaction);
                transaction.Commit();
            }
            DiagnosticsSvc.Audit(new SessionInfo { UserUID = account.UserUID, Login = account.Login }, PlatformAuditEventCode.PasswordChanged, account.Login, workflow);
        }

        /// <summary>
        /// The organization's rules; the minimum age binds only the user's own change of a password
        /// that it chose.
        /// </summary>
        private static PasswordValidationEnum Validate(Account account, string password, PasswordChangeWorkflow workflow)
        {
            if (password.Length > PasswordMaxLength)
                return PasswordValidationEnum.PasswordExceedsMaxLength;
            // The stricter of the two minimum-length members applies.
            if (password.Length < Math.Max(account.PasswordMinLength, account.PasswordMinimumLength))
                return PasswordValidationEnum.PasswordFailMinLength;
            // Any space, tab or control character is refused, whatever the policy.
            if (password.Any(c => char.IsControl(c) || char.IsWhiteSpace(c)))
                return PasswordValidationEnum.PasswordContainsIllegalChar;
            bool upper = password.Any(char.IsUpper), lower = password.Any(char.IsLower), digit = password.Any(char.IsDigit),
                special = password.Any(c => !char.IsLetterOrDigit(c));
            // Special means neither letter nor digit; complexity needs three of the four classes,
            // so Abcdefg1, with upper, lower and digit, passes without a special character.
            if ((account.PasswordHasBothUpperLower && !(upper && lower)) || (account.PasswordHasOneNumericalChar && !digit)
                || (account.PasswordHasOneSpecialChar && !special)
                || (account.PasswordMustMeetComplexityRequirements && new[] { upper, lower, digit, special }.Count(b => b) < 3))
                return PasswordValidationEnum.PasswordFailsComplexity;
            // With a one-day minimum, a password set at 09:00 cannot be changed by its user until
            // 09:00 the next day, unless a change is forced.
            if (workflow == PasswordChangeWorkflow.NormalChange && !account.MustChangePassword && account.PasswordMinAgeDays > 0
                && account.PasswordChanged.AddDays(account.PasswordMinAgeDays) > DateTime.UtcNow)
                return PasswordValidationEnum.PasswordFailedMinAge;
            if (account.PasswordEnforceHistory > 0)
            {
                // A history of N covers the current password plus the N-1 newest archived ones, so
                // with 3 the current and two earlier passwords are refused; each is hashed with
                // its own salt for the comparison.
                var earlier = Database.Query<Account>("SELECT PasswordHash, PasswordSalt FROM passwordhistory WHERE UserUID = @UID ORDER BY Changed DESC LIMIT @Count",
                    new { UID = account.UserUID, Count = account.PasswordEnforceHistory - 1 });
                if (earlier.Concat(new[] { account }).Any(a => HashPassword(password, a.PasswordSalt) == a.PasswordHash))
                    return PasswordValidationEnum.PasswordFailsHistory;
            }
            return PasswordValidationEnum.Success;
        }

        internal static string NewSalt()
        {
            // 16 random bytes from a cryptographic generator, stored as Base64 text.
            var salt = new byte[16];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(salt);
            return Convert.ToBase64String(salt);
        }

        internal static string HashPassword(string password, string salt)
        {
            // PBKDF2 with 10000 iterations and a 32-byte result over the Base64-decoded salt;
            // changing either number changes every hash, so stored passwords would no longer
            // match.
            using (var hash = new Rfc2898DeriveBytes(password, Convert.FromBase64String(salt), 10000))
                return Convert.ToBase64String(hash.GetBytes(32));
        }

        #endregion

        #region Password reset by mail

        public void GetPasswordResetKey(string quasarenLogin)
        {
            // An unknown or disabled login answers 404.
            var account = FindAccount("lower(u.Login) = lower(@Login)", new { Login = quasarenLogin });
            if (account == null)
                throw QUASARENErrorHandler.Fault(ExceptionErrorCode.NotFound, "User " + quasarenLogin + " was not found.");
            SendResetKey(account);
        }

        /// <summary>
        /// Mails the user a link with a new reset key. While the key is valid a later call sends
        /// it again only when the user's email has changed; each call answers the mail's
        /// SMTPMessageState in the QUASARENSMTPMessageState header.
        /// </summary>
        internal static void SendResetKey(Account account)
        {
            // Read at send time, so the comparison below sees the current address.
            string email = Database.Scalar<string>("SELECT EmailAddress FROM users WHERE UID = @UserUID", account);
            if (string.IsNullOrEmpty(email))
                throw QUASARENErrorHandler.Fault(ExceptionErrorCode.InvalidParameter, "User " + account.Login + " has no email address.");
            var key = Database.Query<KeyRow>("SELECT * FROM passwordresetkey WHERE UserUID = @UserUID AND NOT Used AND Expires > @Now",
                new { account.UserUID, Now = DateTime.UtcNow }).FirstOrDefault();
            if (key == null || key.EmailAddress != email)
            {
                var smtp = SettingSvc.ReadPlatformSettings();
                // When only the address changed, the existing key is mailed to the new address and
                // keeps its old expiry; otherwise a new token is made.
                string resetKey = key == null ? NewToken() : key.ResetKey;
                var failure = PasswordResetFailureEnum.Success;
                // A missing template reads as empty, which ResetMail reports as
                // Missingnmsresetpwdlink.
                string body = ResetMail(SettingSvc.SystemValue("PasswordResetEmail") ?? "", smtp.NMCBaseURL + "?resetKey=" + resetKey, ref failure);
                if (failure != PasswordResetFailureEnum.Success)
                {
                    var fault = QUASARENErrorHandler.Fault(ExceptionErrorCode.Unknown, failure.ToString());
                    fault.Detail.ExtendedErrorCode = (int)failure;
                    throw fault;
                }
                int mail = MessagingSvc.Mail(new[] { email }, "QUASAREN password reset", body, true, smtp);
                // A link lifetime of 0 or less falls back to 24 hours.
                int hours = account.PasswordResetLinkExpiresAfterHours > 0 ? account.PasswordResetLinkExpiresAfterHours : 24;
                Database.Execute(key == null
                    ? "INSERT INTO passwordresetkey (ResetKey, UserUID, EmailUID, EmailAddress, Expires) VALUES (@Key, @UserUID, @Mail, @Email, @Expires)"
                    : "UPDATE passwordresetkey SET EmailUID = @Mail, EmailAddress = @Email WHERE ResetKey = @Key",
                    new { Key = resetKey, account.UserUID, Mail = mail, Email = email, Expires = DateTime.UtcNow.AddHours(hours) });
                // Only EmailUID is set, because the state lookup below needs nothing else.
                key = new KeyRow { EmailUID = mail };
            }
            // When no mail was sent in this call, the state is that of the key's earlier mail.
            WebOperationContext.Current.OutgoingResponse.Headers[QUASARENHttpHeaderKeys.SMTPMessageState] =
                ((Constants.SMTPMessageState)Database.Scalar<int>("SELECT State FROM email WHERE UID = @EmailUID", key)).ToString();
        }

        private class KeyRow
        {
            public string ResetKey { get; set; }
            public int UserUID { get; set; }
            public int EmailUID { get; set; }
            public string EmailAddress { get; set; }
        }

        /// <summary>
        /// The reset mail: the template with the link in the href of its nmsresetpwdlink anchor.
        /// </summary>
        private static string ResetMail(string template, string link, ref PasswordResetFailureEnum failure)
        {
            // Finds the anchor by its id, then its enclosing tag, from the nearest '<' before it
            // to the first '>' after it.
            int anchor = template.IndexOf("id=\"nmsresetpwdlink\"", StringComparison.OrdinalIgnoreCase);
            if (anchor < 0)
            {
                failure = PasswordResetFailureEnum.Missingnmsresetpwdlink;
                return null;
            }
            int tagStart = template.LastIndexOf('<', anchor), tagEnd = template.IndexOf('>', anchor);
            int href = template.IndexOf("href=\"", tagStart, StringComparison.OrdinalIgnoreCase);
            // An href outside that tag does not count.
            if (href < 0 || href > tagEnd)
            {
                failure = PasswordResetFailureEnum.Missinghref;
                return null;
            }
            // Skips the 6 characters of href=" so that the old value, up to the next quote, is
            // replaced by the HTML-encoded link: href="x" becomes href="LINK".
            href += 6;
            return template.Substring(0, href) + WebUtility.HtmlEncode(link) + template.Substring(template.IndexOf('"', href));
        }

        private static string NewToken()
        {
            // Two GUIDs give 32 bytes of token before encoding.
            return UserManagementSvc.Base64(Guid.NewGuid().ToByteArray().Concat(Guid.NewGuid().ToByteArray()).ToArray());
        }

        /// <summary>
        /// The valid (unused, unexpired) key's user, else 400.
        /// </summary>
        private static KeyRow ValidKey(string key)
        {
            // Used and expired keys are filtered in SQL, so they answer the same way as unknown
            // ones.
            var found = Database.Query<KeyRow>("SELECT * FROM passwordresetkey WHERE ResetKey = @Key AND NOT Used AND Expires > @Now",
                new { Key = key, Now = DateTime.UtcNow }).FirstOrDefault();
            if (found == null)
                throw QUASARENErrorHandler.Fault(ExceptionErrorCode.InvalidParameter, "The reset key is unknown, used or expired.");
            return found;
        }

        public void PostPasswordResetKey(string key, string newPwd)
        {
            // The key is marked used only after SetPassword succeeds, so a password that fails the
            // rules leaves the key usable.
            SetPassword(ValidKey(key).UserUID, newPwd, PasswordChangeWorkflow.ForgotPassword);
            Database.Execute("UPDATE passwordresetkey SET Used = true WHERE ResetKey = @Key", new { Key = key });
        }

        public PasswordRules GetPasswordRulesByKey(string key)
        {
            // Validates the key first; the organization of its user supplies the rules.
            return Database.Single<PasswordRules>("SELECT o.*, o.UID AS OrganizationUID FROM organization o JOIN users u ON u.OrganizationUID = o.UID WHERE u.UID = @UserUID",
                ValidKey(key), "Organization");
        }

        #endregion
    }
}
