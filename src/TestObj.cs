/*
 * Defines three contracts named Test: a full form whose members are all optional, and two narrower
 * forms whose members are all required, with the Post form also needing the organization UID. A
 * payload for either narrower form that lacks a member fails to deserialize with a
 * SerializationException.
 */
namespace QUASAREN.Platform
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "Test")]
    public class GetTestObj : IExtensibleDataObject
    {
        /// <summary>
        /// With EmitDefaultValue = false, UID 0, a null Name, orgUID 0 and Enabled false are all
        /// omitted from output. A reader must therefore take a missing Enabled as false, not
        /// unknown.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public int UID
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
        public int orgUID
        {
            get;
            set;
        }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Boolean Enabled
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

    [DataContract(Name = "Test")]
    public class PutTestObj : IExtensibleDataObject
    {
        [DataMember(IsRequired = true)]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Because it is required, Enabled must be sent even when false; unlike in GetTestObj, its
        /// absence is an error, not a default.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Boolean Enabled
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

    [DataContract(Name = "Test")]
    public class PostTestObj : IExtensibleDataObject
    {
        [DataMember(IsRequired = true)]
        public string Name
        {
            get;
            set;
        }

        [DataMember(IsRequired = true)]
        public int orgUID
        {
            get;
            set;
        }

        [DataMember(IsRequired = true)]
        public Boolean Enabled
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
