/*
 * Holds the recipients, body text and subject of one outgoing e-mail. Nothing here checks the
 * address format or that the recipient list is non-empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform
{
    public class EmailSendObject : IExtensibleDataObject
    {
        [DataMember]
        public List<System.String> RecipientEmails;

        [DataMember]
        public String MessageText;

        [DataMember]
        public String SubjectText;

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

    }
}
