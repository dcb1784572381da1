/*
 * Exercises sign-in, sessions and password rules against a running Server fixture shared by the
 * "Server" xUnit collection. Each test creates its own organization and user through NewUser with
 * a random name, so tests don't share data and can set their own password rules. Calls go either
 * through typed channels to the services or through raw HTTP via Status and Send, whose status
 * code and body the assertions read. Some tests change rows directly with SQL to move dates into
 * the past.
 */
using System;
using System.Linq;
using QUASAREN.Platform.Objects;
using QUASAREN.Platform.Services;
using Xunit;

namespace QUASAREN.Platform.Tests
{
    [Collection("Server")]
    public class AuthenticationTests
    {
        /// <summary>
        /// Default password for users made by NewUser and for SignIn.
        /// </summary>
        private const string Password = "Passw0rd!";
        private readonly Server m_server;
        private readonly IUserManagement m_users;

        public AuthenticationTests(Server server)
        {
            m_server = server;
            m_users = server.Channel<IUserManagement>("UserManagement");
        }

        /// <summary>
        /// A user of a new organization with the given password rules; answers its login.
        /// </summary>
        private string NewUser(OrganizationPost rules = null, string password = Password)
        {
            // The rules object is reused, and its Name, Email and Id are overwritten with one
            // random name, which also becomes the login.
            rules = rules ?? new OrganizationPost();
            string name = "Auth" + Guid.NewGuid().ToString("N");
            rules.Name = name;
            rules.Email = name + "@example.org";
            rules.Id = name;
            int organization = m_users.InsertOrganization(rules);
            m_users.InsertUser(new UserPost { OrganizationUID = organization, Login = name, Password = password });
            return name;
        }

        private SessionInfo SignIn(string login, string password = Password, string location = null, string product = null)
        {
            // Signs in with Basic credentials through AuthenticationV2; a null location is sent as
            // an empty string.
            return m_server.Channel<IAuthenticationV2>("AuthenticationV2", Server.Basic(login, password)).ValidateCredentials(location ?? "", product, null);
        }

        private int Status(string path, string authorization)
        {
            // Item1 of Send's result is the HTTP status code; the body in Item2 is ignored here.
            return m_server.Send("GET", path, null, authorization).Item1;
        }

        [Fact]
        public void ValidateCredentialsStartsASessionThatSignsInLaterCalls()
        {
            string login = NewUser();
            var product = m_users.GetProducts(0, 0).First().Guid.ToString();
            var session = SignIn(login, Password, "ward 7", product);
            Assert.Equal(login, session.Login);
            Assert.Equal("ward 7", session.Location);
            Assert.Equal(product, session.ProductGuid.ToString());
            // The session must last more than half an hour from now.
            Assert.True(session.Expires > DateTime.UtcNow.AddMinutes(30));
            Assert.Equal(PasswordChangeStatusEnum.None, session.PasswordChangeStatus);
            // The session token alone, as a Bearer header, authorizes a call to another service.
            Assert.Equal(200, Status("UserManagement/Roles", "Bearer " + session.SessionToken));

            // Both the V2 and the older Authentication endpoint reject a wrong password with 401.
            Assert.Equal(401, Status("AuthenticationV2/ValidateCredentials?location=x", Server.Basic(login, "wrong")));
            Assert.Equal(401, Status("Authentication/ValidateCredentials?location=x", Server.Basic(login, "wrong")));
        }

        [Fact]
        public void TheHostRefusesCallsWithoutAValidCaller()
        {
            // No header, an unknown Bearer token and a wrong Basic password are each refused; the
            // password rules lookup is the one path here open without a caller.
            Assert.Equal(401, Status("UserManagement/Roles", null));
            Assert.Equal(401, Status("Test/TestObjs", "Bearer no-such-token"));
            Assert.Equal(401, Status("SessionSvc/Sessions", Server.Basic("admin", "wrong")));
            Assert.Equal(200, Status("AuthenticationV2/PasswordRules?quasarenLogin=admin", null));
        }

        [Fact]
        public void ChangePasswordReplacesTheCallersPassword()
        {
            string login = NewUser();
            var auth = m_server.Channel<IAuthentication>("Authentication", Server.Basic(login, Password));
            Assert.True(auth.ChangePassword("N3w-Password"));
            // The old password no longer authorizes.
            Assert.Equal(401, Status("UserManagement/Roles", Server.Basic(login, Password)));
            Assert.Equal(login, SignIn(login, "N3w-Password").Login);
        }

        [Fact]
        public void SessionsAreRefreshedListedClonedAndClosed()
        {
            string login = NewUser();
            var session = SignIn(login, Password, "desk");
            string bearer = "Bearer " + session.SessionToken;
            var sessions = m_server.Channel<ISessionSvc>("SessionSvc", bearer);

            // Refresh answers a plain GET, and through the channel it keeps the same token.
            var refreshed = m_server.Send("GET", "SessionSvc/Refresh", null, bearer);
            Assert.Equal(200, refreshed.Item1);
            Assert.Equal(session.SessionToken, sessions.RefreshSession().SessionToken);

            string clone = sessions.CloneSession();
            // The clone is a second session for the same login and location.
            Assert.Equal(2, sessions.GetSessions("", "true", login, "desk").Count);
            sessions.CloseSession(clone);
            Assert.Equal(401, Status("UserManagement/Roles", "Bearer " + clone));
            // After the clone is closed, the "true" query lists one session and the "false" query
            // still lists both, closed clone included.
            Assert.Single(sessions.GetSessions("", "true", login, null));
            Assert.Equal(2, sessions.GetSessions("", "false", login, null).Count);
        }

        [Fact]
        public void RefreshSessionSendsTheNewExpiryInItsHeader()
        {
            string bearer = "Bearer " + SignIn(NewUser()).SessionToken;
            // A raw request is used so the new expiry can be read from the response header.
            var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(m_server.BaseAddress + "SessionSvc/Refresh");
            request.Headers["Authorization"] = bearer;
            using (var response = request.GetResponse())
                Assert.True(DateTime.Parse(response.Headers[QUASARENHttpHeaderKeys.SessionExpiration]).ToUniversalTime() > DateTime.UtcNow.AddMinutes(30));
        }

        [Fact]
        public void ExpiredOrClosedSessionsAreRefused()
        {
            string login = NewUser();
            var expired = SignIn(login);
            // Pushes the session's expiry a day into the past directly in the database.
            m_server.Sql("UPDATE session SET Expires = now() - interval '1 day' WHERE SessionToken = '" + expired.SessionToken + "'");
            Assert.Equal(401, Status("UserManagement/Roles", "Bearer " + expired.SessionToken));

            var closed = SignIn(login);
            // CloseSession with null closes the caller's own session, as the 401 below shows.
            m_server.Channel<ISessionSvc>("SessionSvc", "Bearer " + closed.SessionToken).CloseSession(null);
            Assert.Equal(401, Status("UserManagement/Roles", "Bearer " + closed.SessionToken));
        }

        [Fact]
        public void PasswordRulesComeFromTheOrganization()
        {
            string login = NewUser(new OrganizationPost { PasswordMinLength = 9, PasswordHasOneSpecialChar = true, PasswordEnforceHistory = 3 });
            // An empty authorization shows the rules can be read by login without signing in.
            var byLogin = m_server.Channel<IAuthenticationV2>("AuthenticationV2", "").GetPasswordRulesByLogin(login);
            Assert.Equal(9, byLogin.PasswordMinLength);
            Assert.True(byLogin.PasswordHasOneSpecialChar);
            // The OrganizationUID returned with the rules leads to the same organization's rules
            // through UserManagement.
            Assert.Equal(3, m_users.GetPasswordRulesByOrg(byLogin.OrganizationUID.ToString()).PasswordEnforceHistory);
        }

        [Fact]
        public void AdminChangePasswordSetsAPasswordThatMustChange()
        {
            string login = NewUser(new OrganizationPost { ChangePasswordOnFirstLogin = true, PasswordMinAgeDays = 5 });
            // ChangePasswordOnFirstLogin makes the first sign-in ask for a new password without
            // the old one.
            Assert.Equal(PasswordChangeStatusEnum.PasswordExpiredNoOldRequired, SignIn(login).PasswordChangeStatus);
            m_server.Channel<IAuthentication>("Authentication", Server.Basic(login, Password)).ChangePassword("Own-Passw0rd");
            Assert.Equal(PasswordChangeStatusEnum.None, SignIn(login, "Own-Passw0rd").PasswordChangeStatus);

            // The admin change succeeds though the 5-day minimum age has not passed, and it marks
            // the password as one to change again.
            m_users.AdminChangePassword("tests", "here", login, "Admin-Set-1");
            Assert.Equal(PasswordChangeStatusEnum.PasswordExpiredNoOldRequired, SignIn(login, "Admin-Set-1").PasswordChangeStatus);
        }

        [Fact]
        public void AnExpiredPasswordIsReported()
        {
            string login = NewUser(new OrganizationPost { PasswordExpireDays = 30 });
            Assert.Equal(PasswordChangeStatusEnum.None, SignIn(login).PasswordChangeStatus);
            // Dated 31 days back, one day past the 30-day expiry.
            m_server.Sql("UPDATE users SET PasswordChanged = now() - interval '31 days' WHERE Login = '" + login + "'");
            Assert.Equal(PasswordChangeStatusEnum.PasswordExipred, SignIn(login).PasswordChangeStatus);
        }

        [Fact]
        public void EachPasswordRuleRefusesItsPassword()
        {
            string login = NewUser(new OrganizationPost
            {
                PasswordMinLength = 8, PasswordMustMeetComplexityRequirements = true, PasswordEnforceHistory = 2, PasswordMinAgeDays = 1
            });
            var auth = Server.Basic(login, Password);
            // Posts the new password as a DataContract-serialized string and returns the response
            // body, where the refusal code appears.
            Func<string, string> change = password => m_server.Send("POST", "AuthenticationV2/ChangePassword",
                "<string xmlns=\"http://schemas.microsoft.com/2003/10/Serialization/\">" + password + "</string>", auth).Item2;
            // 132 characters with upper case, a digit and a symbol, so only the length is at
            // fault; the next three fail the minimum of 8, complexity and the ban on spaces in
            // turn.
            Assert.Contains(">PasswordExceedsMaxLength<", change(new string('a', 129) + "A1!"));
            Assert.Contains(">PasswordFailMinLength<", change("Ab1!"));
            Assert.Contains(">PasswordFailsComplexity<", change("alllowercase"));
            Assert.Contains(">PasswordContainsIllegalChar<", change("With Space1!"));
            // The one accepted change; from here the 1-day minimum age refuses the user's next
            // change.
            Assert.Contains(">true<", change("Own-Passw0rd"));
            Assert.Contains(">PasswordFailedMinAge<", m_server.Send("POST", "AuthenticationV2/ChangePassword",
                "<string xmlns=\"http://schemas.microsoft.com/2003/10/Serialization/\">Another-Passw0rd</string>", Server.Basic(login, "Own-Passw0rd")).Item2);

            // The admin change is not held to the minimum age here. Reusing Own-Passw0rd
            // afterwards, through an HTTP call with no authorization header, is refused with 400
            // by the 2-password history.
            m_users.AdminChangePassword("tests", "here", login, "Second-Passw0rd");
            var history = m_server.Send("POST", "UserManagement/AdminChangePassword?application=tests&computerName=here&logon=" + login,
                "<string xmlns=\"http://schemas.microsoft.com/2003/10/Serialization/\">Own-Passw0rd</string>");
            Assert.Equal(400, history.Item1);
            Assert.Contains(">PasswordFailsHistory<", history.Item2);
        }

        [Fact]
        public void WrongPasswordsLockTheUserOutUntilTheDurationEndsOrItIsCleared()
        {
            string login = NewUser(new OrganizationPost { PasswordLockoutAfterHowManyAttempts = 2, PasswordLockoutDurationMinutes = 30 });
            // The correct password still works after one wrong attempt.
            Assert.Equal(401, Status("UserManagement/Roles", Server.Basic(login, "wrong")));
            Assert.Equal(200, Status("UserManagement/Roles", Server.Basic(login, Password)));
            Assert.Equal(401, Status("UserManagement/Roles", Server.Basic(login, "wrong")));
            // Two wrong attempts in a row reach the limit of 2, and after that even the correct
            // password is refused.
            Assert.Equal(401, Status("UserManagement/Roles", Server.Basic(login, "wrong")));
            Assert.Equal(401, Status("UserManagement/Roles", Server.Basic(login, Password)));

            // Moving the lockout 31 minutes back, past the 30-minute duration, lets the user in
            // again.
            m_server.Sql("UPDATE users SET LockoutDate = now() - interval '31 minutes' WHERE Login = '" + login + "'");
            Assert.Equal(200, Status("UserManagement/Roles", Server.Basic(login, Password)));

            Assert.Equal(401, Status("UserManagement/Roles", Server.Basic(login, "wrong")));
            Assert.Equal(401, Status("UserManagement/Roles", Server.Basic(login, "wrong")));
            // exactMatch "true" compares the login by equality, so exactly one user comes back.
            int uid = m_users.GetUsers("", null, null, null, login, null, null, null, null, null, null, null, null, null, null, "true", 0, 0, null).Single().UID;
            // Clearing the lockout lets the correct password through without waiting.
            m_users.PutPasswordLockout(uid.ToString());
            Assert.Equal(200, Status("UserManagement/Roles", Server.Basic(login, Password)));
        }
    }
}
