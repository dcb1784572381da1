/*
 * Carries error details as a data contract, stamped by the constructor with the local host name
 * and UTC time. Deserialization skips the constructor, so received node and time values are the
 * sender's.
 */
namespace QUASAREN.Platform
{
    using System;
    using System.Net;
    using System.Runtime.Serialization;

    [DataContract]
    public class QUASARENExceptionDetail
    {
        [DataMember]
        public ExceptionErrorCode ErrorCode;
        [DataMember]
        public Int32 ExtendedErrorCode;
        [DataMember]
        public String Description;
        [DataMember]
        public String QUASARENNode;
        [DataMember]
        public DateTime TimeStamp;

        public QUASARENExceptionDetail()
        {
            this.QUASARENNode = Dns.GetHostName();
            this.TimeStamp = DateTime.UtcNow;
            this.ExtendedErrorCode = 0;
        }
    }
}
