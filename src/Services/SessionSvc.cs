/*
 * Reads and changes rows of the session table, for the calling session or for one given by token.
 * SessionQuery adds each row's user login and organization. RefreshSession and CloneSession both
 * start from AuthenticationSvc.Caller: the first moves its expiry forward and reports it in a
 * response header, and the second starts another session for the same user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Web;
using QUASAREN.Platform.Constants;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform.Services
{
    /// <summary>
    /// The sessions that ValidateCredentials starts.
    /// </summary>
    public class SessionSvc : ISessionSvc
    {
        internal const string SessionQuery =
            "SELECT s.*, u.Login, u.OrganizationUID, o.Name AS OrganizationName FROM session s " +
            "JOIN users u ON u.UID = s.UserUID JOIN organization o ON o.UID = u.OrganizationUID";

        public void CloseSession(string sessionToken)
        {
            // A null token closes the caller's own session. NOT Closed leaves a session that is
            // already closed untouched.
            Database.Execute("UPDATE session SET Closed = true WHERE SessionToken = @Token AND NOT Closed",
                new { Token = sessionToken ?? AuthenticationSvc.Caller.SessionToken }, "Session");
            // The audit entry names the caller, even when the token closed belongs to another
            // session.
            DiagnosticsSvc.Audit(PlatformAuditEventCode.SessionEnd, AuthenticationSvc.Caller.Login);
        }

        public SessionInfo RefreshSession()
        {
            var caller = AuthenticationSvc.Caller;
            if (caller.SessionToken == null)
                throw QUASARENErrorHandler.Fault(ExceptionErrorCode.InvalidParameter, "Only a call with a session token refreshes it.");
            // Expiry is counted from now, not from the old Expires. The caller object itself
            // supplies @Expires and @SessionToken to the update.
            caller.Expires = DateTime.UtcNow.AddMinutes(AuthenticationSvc.SessionMinutes);
            Database.Execute("UPDATE session SET Expires = @Expires WHERE SessionToken = @SessionToken", caller);
            // The time is written in round-trip "o" format, so clients can parse the exact time.
            WebOperationContext.Current.OutgoingResponse.Headers[QUASARENHttpHeaderKeys.SessionExpiration] = caller.Expires.ToString("o");
            return caller;
        }

        public List<SessionInfo> GetSessions(string productGuid, string excludeExpiredSessions, string login, string location)
        {
            // excludeExpiredSessions counts only as "true" in any case; any other value leaves
            // @Now null. The login is matched without regard to case.
            var filter = new Filter()
                .Add("s.ProductGuid = @ProductGuid", "ProductGuid", Database.OptionalGuid(productGuid, "productGuid"))
                .Add("NOT s.Closed AND s.Expires > @Now", "Now", "true".Equals(excludeExpiredSessions, StringComparison.OrdinalIgnoreCase) ? (object)DateTime.UtcNow : null)
                .Add("lower(u.Login) = lower(@Login)", "Login", login)
                .Add("s.Location = @Location", "Location", location);
            return Database.Query<SessionInfo>(SessionQuery + filter.Where + " ORDER BY s.UID", filter.Params);
        }

        public string CloneSession()
        {
            var caller = AuthenticationSvc.Caller;
            var account = AuthenticationSvc.FindAccount("u.UID = @UserUID", caller);
            // The new session copies the caller's location and product, with "" when there is no
            // product. The caller's own session stays open.
            return AuthenticationSvc.StartSession(account, caller.Location, caller.ProductGuid.HasValue ? caller.ProductGuid.ToString() : "").SessionToken;
        }
    }
}
