using System;
using System.Collections.Generic;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform.Services
{
    /// <summary>
    /// IUserManagement: the operations whose jobs come with later issues.
    /// </summary>
    public partial class UserManagementSvc
    {
        public List<SchedulerEntry> GetSchedulerEntries(DateTime timeBegin, DateTime timeEnd, string status, string eventType, int skip, int take)
        {
            throw new NotImplementedException();
        }

        public SchedulerEntry GetSchedulerEntry(string scheduleEntryUID)
        {
            throw new NotImplementedException();
        }

        public void UpdateScheduledEntry(string scheduleEntryUID, SchedulerEntryPut o)
        {
            throw new NotImplementedException();
        }

        public void ResetScheduledEntry(string scheduleEntryUID)
        {
            throw new NotImplementedException();
        }

    }
}
