/*
 * Keeps user-to-user messages in the message table and outgoing mail in the email table. Every
 * message read and count goes through Mine, which limits rows to AuthenticationSvc.Caller as
 * recipient, so GetMessages and GetMessageCount share the same conditions for a page and its
 * total. SendMessage writes one row per recipient. SendEmail reads the System settings again on
 * each call and passes them to Mail. Mail stores the mail as Pending before any SMTP attempt, so a
 * disabled or failed send still leaves a row and answers its UID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using QUASAREN.Platform.Constants;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform.Services
{
    /// <summary>
    /// Messages between users, and mail sent with the PlatformSettings' SMTP settings.
    /// </summary>
    public class MessagingSvc : IMessaging
    {
        /// <summary>
        /// acked: 1 the acknowledged messages, -1 the others, 0 all.
        /// </summary>
        public List<Message> GetMessages(int acked, int skip, int take)
        {
            var filter = Mine(acked);
            // ORDER BY UID gives paging a stable order, so skip and take cut the same sequence on
            // every call.
            return Database.Query<Message>("SELECT * FROM message" + filter.Where + " ORDER BY UID" + filter.Page(skip, take), filter.Params);
        }

        public int GetMessageCount(string acked)
        {
            // The text is lowercased first, so "TRUE" and "All" are accepted, and null becomes ""
            // and falls through to the fault. For example, "False" becomes "false", which calls
            // Count(-1) and counts the unacknowledged messages.
            switch ((acked ?? "").ToLowerInvariant())
            {
                case "0": case "all": return Count(0);
                case "-1": case "false": return Count(-1);
                case "1": case "true": return Count(1);
                default:
                    throw QUASARENErrorHandler.Fault(ExceptionErrorCode.InvalidParameter, "acked must be 0, all, -1, false, 1 or true: " + acked);
            }
        }

        private int Count(int acked)
        {
            var filter = Mine(acked);
            return Database.Scalar<int>("SELECT count(*) FROM message" + filter.Where, filter.Params);
        }

        private static Filter Mine(int acked)
        {
            // The condition compares whether DateAcknowledged is set against a boolean: 1 gives
            // true (acknowledged) and -1 gives false. For 0 the Acked parameter is null, which is
            // how the "0 all" choice in GetMessages is asked for.
            return new Filter()
                .Add("RecipientUserUID = @Me", "Me", AuthenticationSvc.Caller.UserUID)
                .Add("(DateAcknowledged IS NOT NULL) = @Acked", "Acked", acked == 0 ? null : (object)(acked == 1));
        }

        public void SendMessage(MessageSendObject messageSendObject)
        {
            // Each recipient gets its own parameter object with the caller as sender.
            // DateTime.UtcNow is read for each element as the sequence is enumerated.
            Database.Execute("INSERT INTO message (SenderUserUID, RecipientUserUID, SubjectText, MessageText, DateSent) " +
                "VALUES (@Sender, @Recipient, @SubjectText, @MessageText, @Now)",
                messageSendObject.RecipientUserUIDs.Select(r => new
                {
                    Sender = AuthenticationSvc.Caller.UserUID, Recipient = r, messageSendObject.SubjectText,
                    messageSendObject.MessageText, Now = DateTime.UtcNow
                }));
        }

        /// <summary>
        /// Sets (setAck true or 1) or clears the acknowledgement of one of the caller's messages.
        /// </summary>
        public void UpdateMessage(string MessageUID, string setAck)
        {
            // Only "true" in any case, or exactly "1", sets the acknowledgement; any other text,
            // null included, clears it.
            bool ack = "true".Equals(setAck, StringComparison.OrdinalIgnoreCase) || setAck == "1";
            // Because of RecipientUserUID = @Me, a UID that belongs to another user's message
            // matches no row.
            Database.Execute("UPDATE message SET DateAcknowledged = @When WHERE UID = @UID AND RecipientUserUID = @Me",
                new { When = ack ? DateTime.UtcNow : (DateTime?)null, UID = Database.UID(MessageUID, "MessageUID"), Me = AuthenticationSvc.Caller.UserUID },
                "Message " + MessageUID);
        }

        public int SendEmail(EmailSendObject emailSendObject)
        {
            return Mail(emailSendObject.RecipientEmails, emailSendObject.SubjectText, emailSendObject.MessageText, false, SettingSvc.ReadPlatformSettings());
        }

        /// <summary>
        /// Stores the mail as Pending, sends it when SMTP is enabled, and then stores it as Sent;
        /// answers the stored mail's UID. A mail that could not be sent stays Pending (and throws
        /// with throwOnFailure).
        /// </summary>
        internal static int Mail(IEnumerable<string> recipients, string subject, string body, bool html, PlatformSettings smtp, bool throwOnFailure = false)
        {
            // Null recipients become an empty list, which gives to = "". That value is stored, and
            // then sending is skipped.
            var to = string.Join(",", recipients ?? new string[0]);
            int uid = Database.Insert("email", new Dictionary<string, object>
            {
                { "RecipientEmails", to }, { "SubjectText", subject }, { "MessageText", body },
                { "State", (int)SMTPMessageState.Pending }, { "Created", DateTime.UtcNow }
            });
            // Returning here leaves the row Pending: nothing is sent when SMTP is disabled or
            // there is no recipient.
            if (!smtp.SMTPEnabled || to == "")
                return uid;
            // The catch below takes only SmtpException, and only when throwOnFailure is false. Any
            // other exception, or an SmtpException with throwOnFailure, leaves Mail with the row
            // still Pending.
            try
            {
                // An empty SMTPPort falls back to 25. The from address falls back to "quasaren@"
                // plus this machine's host name, because + binds before ??.
                using (var client = new SmtpClient(smtp.SMTPHost, int.Parse(string.IsNullOrEmpty(smtp.SMTPPort) ? "25" : smtp.SMTPPort)))
                using (var mail = new MailMessage(smtp.SMTPDefaultFromAccount ?? "quasaren@" + Dns.GetHostName(), to, subject ?? "", body ?? "") { IsBodyHtml = html })
                {
                    client.EnableSsl = smtp.SMTPEnableSSL;
                    // Mono refuses UseDefaultCredentials = true: the default is no credentials.
                    if (!smtp.SMTPUseDefaultCredentials)
                        client.Credentials = new NetworkCredential(smtp.SMTPUsername, smtp.SMTPPassword);
                    client.Send(mail);
                }
            }
            catch (SmtpException e) when (!throwOnFailure)
            {
                // The failure is only written to the console; the row keeps State Pending and gets
                // no DateSent.
                Console.WriteLine("Mail " + uid + " stays Pending: " + e.Message);
                return uid;
            }
            // This is reached only after client.Send returned, so State Sent marks only mail whose
            // send completed.
            Database.Execute("UPDATE email SET State = @State, DateSent = @Now WHERE UID = @UID",
                new { State = (int)SMTPMessageState.Sent, Now = DateTime.UtcNow, UID = uid });
            return uid;
        }
    }
}
