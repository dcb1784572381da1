namespace QUASAREN.Platform
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Input describing a file about to be transferred: its size and the transfer id.
    /// </summary>
    [DataContract]
    public class FileDownloadInfo : IExtensibleDataObject
    {
        /// <summary>
        /// THIS IS AN INPUT OBJECT
        /// Gets or sets File size.
        /// </summary>
        [DataMember]
        public int FileSize
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets TransferGuid.
        /// </summary>
        [DataMember]
        public System.Guid TransferGuid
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
