/*
 * Defines two contracts named PrivilegeDefinition, each with an ID Guid, a Name and a product key.
 * All members are optional and are omitted from output while at their defaults (Guid.Empty, null
 * or 0). The read form keeps Name as text.
 */
namespace QUASAREN.Platform
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "PrivilegeDefinition")]
    public class PrivilegeDefinition : IExtensibleDataObject
    {
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Guid ID
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string Name
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public int fkProduct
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

    [DataContract(Name = "PrivilegeDefinition")]
    public class PrivilegeDefinitionPost : IExtensibleDataObject
    {
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Guid ID
        {
            get;
            set;
        }

        /// <summary>
        /// In the post form Name is typed Guid, so an incoming Name must be Guid text, and a plain
        /// word makes deserialization fail.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Guid Name
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public int fkProduct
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
