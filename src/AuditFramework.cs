/*
 * Pairs an event id with the format string for its audit messages as a data contract, and
 * ExtensionData keeps unknown elements when an instance is read and written back.
 */
namespace QUASAREN.Platform
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class AuditFramework : IExtensibleDataObject
    {
        [DataMember]
        public int EventId
        {
            get;
            set;
        }

        // string used to format audit messages.
        [DataMember]
        public String FormatString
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
