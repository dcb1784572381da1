/*
 * Defines two contracts named ServerLog. ServerLogPost sends product and transfer ids, device,
 * original file name, the log's time span, a type and a task id. ServerLogInfo describes a stored
 * log by its own id and product name. Some member names differ only in case between the two, such
 * as type and Type or taskid and TaskID. Data-contract matching is case-sensitive, so those values
 * do not carry across by name.
 */
namespace QUASAREN.Platform
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "ServerLog")]
    public class ServerLogPost : IExtensibleDataObject
    {
        /// <summary>
        /// Unlike ClientLogPost, these ids are not marked IsRequired, so a post that omits one
        /// deserializes with Guid.Empty instead of failing.
        /// </summary>
        [DataMember]
        public Guid productGuid
        {
            get;
            set;
        }

        [DataMember]
        public Guid xferGuid
        {
            get;
            set;
        }

        [DataMember]
        public String DeviceName
        {
            get;
            set;
        }

        [DataMember]
        public String OriginalFilename
        {
            get;
            set;
        }

        [DataMember]
        public DateTime DateLogStart
        {
            get;
            set;
        }

        [DataMember]
        public DateTime DateLogEnd
        {
            get;
            set;
        }

        [DataMember]
        public Int32 type
        {
            get;
            set;
        }

        [DataMember]
        public Int32 taskid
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

    [DataContract(Name = "ServerLog")]
    public class ServerLogInfo
    {
        [DataMember]
        public DateTime DateLogStart
        {
            get;
            set;
        }

        [DataMember]
        public DateTime DateLogEnd
        {
            get;
            set;
        }

        [DataMember]
        public Guid LogGuid
        {
            get;
            set;
        }

        [DataMember]
        public String OriginalFilename
        {
            get;
            set;
        }

        [DataMember]
        public string ProductName
        {
            get;
            set;
        }

        [DataMember]
        public string DeviceName
        {
            get;
            set;
        }

        [DataMember]
        public Int32? TaskID
        {
            get;
            set;
        }

        [DataMember]
        public Int32? Type
        {
            get;
            set;
        }

        /// <summary>
        /// Relevence is nullable and left out of output when null, so a log with no value here
        /// produces no Relevence element at all.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Int32? Relevence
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
