/*
 * Reports one node's UID, host name, last start time, uptime and last check-in as a data contract.
 * All members are public fields, which the serializer handles like properties.
 */
namespace QUASAREN.Platform
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class QUASARENNodeInfo : IExtensibleDataObject
    {
        [DataMember]
        public int QUASARENNodeUID;
        [DataMember]
        public String NodeHostName;
        [DataMember]
        public DateTime DateLastStarted;
        [DataMember]
        public Double Uptime;
        [DataMember]
        public DateTime DateLastCheckin;

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
    }
}
