/*
 * Covers settings, the configuration service, user messages, sent email and password reset keys,
 * all against the shared Server fixture. Each test creates its own organization and user with
 * GUID-based names, so the tests do not see each other's rows in the shared database. Mail-based
 * tests read what smtp-sink stored through Server.Mails and pull the reset key out of the mail
 * text with Key.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using QUASAREN.Platform.Objects;
using QUASAREN.Platform.Services;
using Xunit;

namespace QUASAREN.Platform.Tests
{
    [Collection("Server")]
    public class SettingAndMessagingTests
    {
        /// <summary>
        /// Every user made by NewUser gets this password; the tests then log in as that user with
        /// Server.Basic(login, Password).
        /// </summary>
        private const string Password = "Passw0rd!";
        private readonly Server m_server;
        private readonly IUserManagement m_users;

        public SettingAndMessagingTests(Server server)
        {
            m_server = server;
            m_users = server.Channel<IUserManagement>("UserManagement");
        }

        private int NewOrganization()
        {
            // The "N" format gives 32 hex digits with no hyphens. The result serves as Name, Id,
            // InstitutionCode and the mail local part, so no two organizations clash.
            string name = "Mail" + Guid.NewGuid().ToString("N");
            return m_users.InsertOrganization(new OrganizationPost { Name = name, Email = name + "@example.org", Id = name, InstitutionCode = name });
        }

        private string NewUser(int organization, out int uid)
        {
            string login = "u" + Guid.NewGuid().ToString("N");
            // The address is login + "@example.org", which is the address the reset-key tests poll
            // Mails for.
            uid = m_users.InsertUser(new UserPost { OrganizationUID = organization, Login = login, Password = Password, EmailAddress = login + "@example.org" });
            return login;
        }

        [Fact]
        public void SettingsAreSavedReadByEachIncludeAndDeleted()
        {
            var settings = m_server.Channel<ISetting>("Setting");
            string organization = NewOrganization().ToString();
            // The first save of a name answers "1"; saving the same name again overwrites it,
            // which is why "green" is read back below.
            Assert.Equal("1", settings.SaveSetting("Color.Main", "blue", "Organization", organization));
            settings.SaveSetting("Color.Main", "green", "Organization", organization);
            settings.SaveSetting("Color.Alt", "red", "Organization", organization);

            // The fourth argument picks the shape of the answer. Both "" and "value" give the
            // single Value, "names" gives the names matching "Color.*" in name order, and "coll"
            // gives setting objects in that same order.
            Assert.Equal("green", settings.GetSetting("Color.Main", "Organization", organization, "").Value);
            Assert.Equal("green", settings.GetSetting("Color.Main", "Organization", organization, "value").Value);
            Assert.Equal(new[] { "Color.Alt", "Color.Main" }, settings.GetSetting("Color.*", "Organization", organization, "names").Names);
            Assert.Equal(new[] { "red", "green" }, settings.GetSetting("*", "Organization", organization, "coll").Settings.Select(s => s.Value));

            settings.DeleteSetting("Color.Main", "Organization", organization);
            // Once deleted, the setting's raw path answers 404, while an unknown object type such
            // as "Nowhere" answers 400.
            Assert.Equal(404, m_server.Send("GET", "Setting/Settings/Organization/Color.Main?objectId=" + organization).Item1);
            Assert.Equal(400, m_server.Send("GET", "Setting/Settings/Nowhere/Color.Main?objectId=" + organization).Item1);
        }

        [Fact]
        public void ConfigurationAnswersStatusRedirectsAndLoadables()
        {
            // The empty authorization reaches Status and IsAlive with no credentials; ServerTime
            // is compared against UTC with a one-minute tolerance.
            var configuration = m_server.Channel<IConfiguration>("Configuration", "");
            Assert.True(Math.Abs((configuration.Status().ServerTime - DateTime.UtcNow).TotalMinutes) < 1);
            configuration.IsAlive();

            int organization = NewOrganization();
            // The redirect setting is named "Redirect." plus a product Guid and stored on the
            // organization. GetRedirect finds it again from the organization's InstitutionCode and
            // that Guid.
            var product = m_users.GetProducts(0, 0).First().Guid.ToString();
            m_server.Channel<ISetting>("Setting").SaveSetting("Redirect." + product, "https://dss.example.org/", "Organization", organization.ToString());
            string code = m_users.GetOrganization(organization.ToString()).InstitutionCode;
            Assert.Equal("https://dss.example.org/", m_server.Channel<IConfiguration>("Configuration").GetRedirect(code, product));
            Assert.Contains(m_server.Channel<IConfiguration>("Configuration").GetLoadables(), l => l.Description == "UserManagementSvc" && l.Status == LoadableStatus.Up);
        }

        [Fact]
        public void MessagesAreSentCountedAndAcknowledged()
        {
            int organization = NewOrganization(), uid;
            string login = NewUser(organization, out uid);
            // Both messages are sent by the admin, and the second has no subject. They are read
            // back below through a channel that authenticates as the recipient.
            m_server.Channel<IMessaging>("Messaging").SendMessage(new MessageSendObject { RecipientUserUIDs = new System.Collections.Generic.List<int> { uid }, SubjectText = "One", MessageText = "first" });
            m_server.Channel<IMessaging>("Messaging").SendMessage(new MessageSendObject { RecipientUserUIDs = new System.Collections.Generic.List<int> { uid }, MessageText = "second" });
            var mine = m_server.Channel<IMessaging>("Messaging", Server.Basic(login, Password));
            var messages = mine.GetMessages(0, 0, 0);
            // GetMessages(0, 0, 0) returns both messages in send order; after the first is
            // acknowledged, passing -1 first returns only the unacknowledged one.
            Assert.Equal(new[] { "first", "second" }, messages.Select(m => m.MessageText));

            mine.UpdateMessage(messages[0].UID.ToString(), "true");
            Assert.Equal(new[] { "second" }, mine.GetMessages(-1, 0, 0).Select(m => m.MessageText));
            // The count filter takes synonyms: "all" or "0" count every message, "-1" or "false"
            // the unacknowledged ones, "1" or "true" the acknowledged ones. After one
            // acknowledgement this gives 2, 1 and 1.
            foreach (var all in new[] { "all", "0" })
                Assert.Equal(2, mine.GetMessageCount(all));
            foreach (var unacked in new[] { "-1", "false" })
                Assert.Equal(1, mine.GetMessageCount(unacked));
            foreach (var acked in new[] { "1", "true" })
                Assert.Equal(1, mine.GetMessageCount(acked));
            // Updating with "false" undoes the acknowledgement, so the acknowledged count drops
            // back to 0.
            mine.UpdateMessage(messages[0].UID.ToString(), "false");
            Assert.Equal(0, mine.GetMessageCount("true"));
            // The same PUT sent with the admin's credentials rather than the recipient's answers
            // 404; "" sends it with Content-Length 0.
            Assert.Equal(404, m_server.Send("PUT", "Messaging/Message/" + messages[0].UID + "/true", "").Item1);
        }

        [Fact]
        public void SendEmailStoresAndSendsTheMail()
        {
            string to = Guid.NewGuid().ToString("N") + "@example.org";
            // The recipient is a fresh GUID address, so Single also checks that exactly one mail
            // reached it.
            int uid = m_server.Channel<IMessaging>("Messaging").SendEmail(new EmailSendObject
            {
                RecipientEmails = new System.Collections.Generic.List<string> { to }, SubjectText = "Greetings", MessageText = "Hello there"
            });
            Assert.True(uid > 0);
            var mail = m_server.Mails(to).Single();
            Assert.Contains("Subject: Greetings", mail);
            Assert.Contains("Hello there", mail);
        }

        private static string Key(string mail)
        {
            // Takes the URL-safe characters after "resetKey=" in the mail text; when nothing
            // matches, the group's value is "".
            return Regex.Match(mail, "resetKey=([A-Za-z0-9_-]+)").Groups[1].Value;
        }

        [Fact]
        public void AForgottenPasswordIsResetThroughTheMailedKey()
        {
            int organization = NewOrganization(), uid;
            string login = NewUser(organization, out uid);
            // The "" channel and the raw request with null authorization both act without
            // credentials; asking for a key that way answers 200 and mails the user.
            var open = m_server.Channel<IAuthenticationV2>("AuthenticationV2", "");
            var first = m_server.Send("GET", "AuthenticationV2/PasswordResetKey?quasarenLogin=" + login, null, null);
            Assert.Equal(200, first.Item1);
            string key = Key(m_server.Mails(login + "@example.org").Single());
            // The key alone leads back to the user, so the password rules it returns carry that
            // user's organization.
            Assert.Equal(organization, open.GetPasswordRulesByKey(key).OrganizationUID);

            // Asking again while the first key is outstanding still leaves just one mail at the
            // original address.
            open.GetPasswordResetKey(login);
            Assert.Single(m_server.Mails(login + "@example.org"));
            // After the address changes, the admin asks for a key. The mail to the new address
            // carries the same key as before, so the outstanding key is reused rather than
            // replaced.
            m_users.UpdateUser(uid.ToString(), new UserPut { EmailAddress = login + "@example.net" });
            m_users.GetAdminPasswordResetKey(uid.ToString());
            Assert.Equal(key, Key(m_server.Mails(login + "@example.net").Single()));

            // Setting the password through the key lets the user authenticate with it;
            // ValidateCredentials then answers with the user's login.
            open.PostPasswordResetKey(key, "Forgotten-1");
            Assert.Equal(login, m_server.Channel<IAuthenticationV2>("AuthenticationV2", Server.Basic(login, "Forgotten-1")).ValidateCredentials("", null, null).Login);
        }

        [Fact]
        public void UsedOrExpiredResetKeysAreRefused()
        {
            int organization = NewOrganization(), uid;
            string login = NewUser(organization, out uid);
            // A serialized string in the raw XML form that the POST expects as the new password.
            string body = "<string xmlns=\"http://schemas.microsoft.com/2003/10/Serialization/\">Another-1</string>";
            m_users.GetAdminPasswordResetKey(uid.ToString());
            string used = Key(m_server.Mails(login + "@example.org").Single());
            Assert.Equal(200, m_server.Send("POST", "AuthenticationV2/PasswordResetKey/" + used, body, null).Item1);
            // A key works once: the first POST answers 200 and the same key answers 400 after
            // that.
            Assert.Equal(400, m_server.Send("POST", "AuthenticationV2/PasswordResetKey/" + used, body, null).Item1);

            m_users.GetAdminPasswordResetKey(uid.ToString());
            // Waits for two mails at the address and takes the newest by write time, which is the
            // second key and differs from the used one.
            string expired = Key(m_server.Mails(login + "@example.org", 2).Last());
            Assert.NotEqual(used, expired);
            // Moves the key's expiry an hour into the past, since no call does that; both setting
            // a password and reading rules with it then answer 400.
            m_server.Sql("UPDATE passwordresetkey SET Expires = now() - interval '1 hour' WHERE ResetKey = '" + expired + "'");
            Assert.Equal(400, m_server.Send("POST", "AuthenticationV2/PasswordResetKey/" + expired, body, null).Item1);
            Assert.Equal(400, m_server.Send("GET", "AuthenticationV2/PasswordRules/" + expired, null, null).Item1);
        }
    }
}
