/*
 * Two contracts share the wire name Privilege: Privilege links a privilege definition Guid to a
 * group, and PrivilegePost carries a privilege Guid and a UID. Every member uses EmitDefaultValue
 * = false, so 0 and Guid.Empty are left out of the output, and a reader must treat a missing
 * element as that default. IsRequired = false lets incoming payloads omit them too.
 */
namespace QUASAREN.Platform
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "Privilege")]
    public class Privilege : IExtensibleDataObject
    {
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public int UID
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Guid fkPrivilegeDefinitionID
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public int fkGroup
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

    [DataContract(Name = "Privilege")]
    public class PrivilegePost : IExtensibleDataObject
    {
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Guid PrivilegeGuid
        {
            get;
            set;
        }

        /// <summary>
        /// DeletePrivileges deletes only the privilege with this UID when it is sent.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public int UID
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
