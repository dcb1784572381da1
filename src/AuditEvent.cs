/*
 * Carries one audit record as a data contract: who acted, when, which event id and its formatted
 * text, plus the user's names, organization and logon. Only members marked DataMember are
 * serialized, and by default the serializer writes them in alphabetical order, not declaration
 * order. UserLastName and UserFirstName are public fields, which the serializer handles the same
 * way as properties.
 */
using System;
using System.Runtime.Serialization;

namespace QUASAREN.Platform
{
    [DataContract]
    public class AuditEvent : IExtensibleDataObject
    {
        [DataMember]
        public int UID
        {
            get;
            set;
        }

        // userLoginName
        [DataMember]
        public string UserLogin
        {
            get;
            set;
        }

        [DataMember]
        public DateTime EventDate
        {
            get;
            set;
        }

        // Formatted event string
        [DataMember]
        public string FormattedEvent
        {
            get;
            set;
        }

        [DataMember]
        public string UserLastName;

        [DataMember]
        public string UserFirstName;

        [DataMember]
        public string UserOrganizationName
        {
            get;
            set;
        }

        [DataMember]
        public string Logon
        {
            get;
            set;
        }

        [DataMember]
        public int EventId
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
