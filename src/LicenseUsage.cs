/*
 * Reports one user's login activity as a data contract: login name, first and last names, last
 * login time and a count. lastLogin is nullable and can be sent as null, while loginCount, a long,
 * is always present.
 */
namespace QUASAREN.Platform
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class LicenseUsage : IExtensibleDataObject
    {
        [DataMember]
        public string quasarenLogin { get; set; }

        [DataMember]
        public string lastName { get; set; }

        [DataMember]
        public string firstName { get; set; }

        [DataMember]
        public DateTime? lastLogin { get; set; }

        [DataMember]
        public long loginCount { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
