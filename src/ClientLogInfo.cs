/*
 * Defines two data contracts that share the wire name ClientLog. ClientLogInfo holds the upload
 * time, log id, file name, user, product and device of one client log. ClientLogPost carries the
 * product and transfer ids, the device, the file name and a compression flag. Member matching is
 * case-sensitive, so the lowercase members of ClientLogPost do not line up with the capitalised
 * ones of ClientLogInfo.
 */
namespace QUASAREN.Platform
{
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel.Web;

    [DataContract(Name = "ClientLog")]
    public class ClientLogInfo : IExtensibleDataObject
    {
        [DataMember]
        public DateTime UploadDateTime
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
        public string Filename
        {
            get;
            set;
        }

        [DataMember]
        public String UserName
        {
            get;
            set;
        }

        [DataMember]
        public String UserLogin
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

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
    }

    [DataContract(Name = "ClientLog")]
    public class ClientLogPost : IExtensibleDataObject
    {
        /// <summary>
        /// IsRequired makes deserialization throw a SerializationException when productGuid or
        /// xferGuid is absent, so a post lacking either id fails instead of arriving with
        /// Guid.Empty.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid productGuid
        {
            get;
            set;
        }

        [DataMember(IsRequired = true)]
        public Guid xferGuid
        {
            get;
            set;
        }

        [DataMember]
        public string deviceName
        {
            get;
            set;
        }

        [DataMember]
        public string filename
        {
            get;
            set;
        }

        [DataMember]
        public bool isCompressed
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
