/*
 * Describes one loadable assembly on a node, under the contract name Loadable: its path,
 * description, kind, version and status. Version is plain text, so comparing versions as strings
 * would put "10.0" before "9.0"; parse them before ordering.
 */
namespace QUASAREN.Platform
{
    using System;

    using System.Runtime.Serialization;

    [DataContract(Name = "Loadable")]
    public class LoadableInfo : IExtensibleDataObject
    {
        [DataMember]
        public string Node
        {
            get;
            set;
        }

        [DataMember]
        public String Description
        {
            get;
            set;
        }

        [DataMember]
        public String AssemblyPath
        {
            get;
            set;
        }

        [DataMember]
        public LoadableType Type
        {
            get;
            set;
        }

        [DataMember]
        public String Version
        {
            get;
            set;
        }

        [DataMember]
        public LoadableStatus Status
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
