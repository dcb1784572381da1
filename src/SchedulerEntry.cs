/*
 * Defines the read and write shapes of one scheduler entry, both under the wire name
 * SchedulerEntry. The read form returns times, event type, progress flag and nodes, and its
 * nullable members are written as nil when unset. The write form takes only the next run time and
 * target node, and leaves out either one while it is null.
 */
namespace QUASAREN.Platform
{
    using System;
    using System.Runtime.Serialization;

    // Get Scheduler Entry
    [DataContract(Name = "SchedulerEntry")]
    public class SchedulerEntry : IExtensibleDataObject
    {
        [DataMember]
        public int UID
        {
            get;
            set;
        }

        [DataMember]
        public DateTime? LastDateStarted
        {
            get;
            set;
        }

        [DataMember]
        public DateTime? LastDateCompleted
        {
            get;
            set;
        }

        [DataMember]
        public DateTime? WillRunNextAt
        {
            get;
            set;
        }

        /// <summary>
        /// EventType and InProgress are nullable bytes, so each holds 0 to 255 or no value at all.
        /// </summary>
        [DataMember]
        public Byte? EventType
        {
            get;
            set;
        }

        [DataMember]
        public Byte? InProgress
        {
            get;
            set;
        }

        [DataMember]
        public string InProgressOnNASSystem
        {
            get;
            set;
        }

        [DataMember]
        public string TargetNode
        {
            get;
            set;
        }

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
    }

    // Post or Put Scheduler Entry
    [DataContract(Name = "SchedulerEntry")]
    public class SchedulerEntryPut : IExtensibleDataObject
    {
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public DateTime? WillRunNextAt
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string TargetNode
        {
            get;
            set;
        }

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
    }
}
