/*
 * Lists, reads, updates and resets rows of the schedulerentry table.
 */
using System;
using System.Collections.Generic;
using QUASAREN.Platform.Constants;

namespace QUASAREN.Platform.Services
{
    /// <summary>
    /// IUserManagement: the scheduler entries, the schema's seed rows.
    /// </summary>
    public partial class UserManagementSvc
    {
        #region Scheduler Jobs

        /// <summary>
        /// status is a NASScheduleInProgressTypes name or value; the times bound WillRunNextAt.
        /// </summary>
        public List<SchedulerEntry> GetSchedulerEntries(DateTime timeBegin, DateTime timeEnd, string status, string eventType, int skip, int take)
        {
            // Pending is only the starting value for the out parameter; when status is empty the
            // filter gets null and parsed is not used. TryParse accepts a name in any case or a
            // number.
            var parsed = NASScheduleInProgressTypes.Pending;
            if (!string.IsNullOrEmpty(status) && !Enum.TryParse(status, true, out parsed))
                throw QUASARENErrorHandler.Fault(ExceptionErrorCode.InvalidParameter, "status must be a NASScheduleInProgressTypes: " + status);
            // Window bounds WillRunNextAt by timeBegin and timeEnd, and eventType is parsed as a
            // number.
            var filter = new Filter()
                .Window("WillRunNextAt", timeBegin, timeEnd)
                .Add("InProgress = @Status", "Status", string.IsNullOrEmpty(status) ? null : (object)(short)parsed)
                .Add("EventType = @Type", "Type", Database.OptionalUID(eventType, "eventType"));
            return Database.Query<SchedulerEntry>("SELECT * FROM schedulerentry" + filter.Where + " ORDER BY UID" + filter.Page(skip, take), filter.Params);
        }

        public SchedulerEntry GetSchedulerEntry(string scheduleEntryUID)
        {
            return Database.Get<SchedulerEntry>("schedulerentry", scheduleEntryUID, "Scheduler entry");
        }

        public void UpdateScheduledEntry(string scheduleEntryUID, SchedulerEntryPut o)
        {
            // The string UID is parsed before the update, and every field of the put object
            // becomes a column to set.
            Database.Update("schedulerentry", Database.UID(scheduleEntryUID, "Scheduler entry"), Database.Values(o), "Scheduler entry " + scheduleEntryUID);
        }

        /// <summary>
        /// Back to Pending, on no system.
        /// </summary>
        public void ResetScheduledEntry(string scheduleEntryUID)
        {
            // Sets InProgress to Pending and clears InProgressOnNASSystem on the entry with the
            // parsed UID.
            Database.Execute("UPDATE schedulerentry SET InProgress = @Pending, InProgressOnNASSystem = NULL WHERE UID = @UID",
                new { Pending = (short)NASScheduleInProgressTypes.Pending, UID = Database.UID(scheduleEntryUID, "Scheduler entry") }, "Scheduler entry " + scheduleEntryUID);
        }

        #endregion
    }
}
