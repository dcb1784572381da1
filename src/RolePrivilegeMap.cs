/*
 * Maps a privilege definition Guid to a role number. Both members are optional and skipped on
 * output while at their defaults, so an unset mapping serializes as an empty element.
 */
namespace QUASAREN.Platform
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "RolePrivilegeMap")]
    public class RolePrivilegeMap : IExtensibleDataObject
    {
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Guid PrivilegeDefinition
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public int Role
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
