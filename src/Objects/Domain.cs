using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// A Windows domain of an organization; its Users (with include Users) hold NTLM credentials in it.
	/// </summary>
	[DataContract]
	public class Domain : IExtensibleDataObject
	{
		[DataMember]
		public int UID { get; set; }
		[DataMember]
		public int OrganizationUID { get; set; }
		[DataMember]
		public string Name { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public List<User> Users { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// A new domain.
	/// </summary>
	[DataContract(Name = "Domain")]
	public class DomainPost : IExtensibleDataObject
	{
		[DataMember(IsRequired = true)]
		public int OrganizationUID { get; set; }
		[DataMember(IsRequired = true)]
		public string Name { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Changes only the members that were sent.
	/// </summary>
	[DataContract(Name = "Domain")]
	public class DomainPut : IExtensibleDataObject
	{
		[DataMember(EmitDefaultValue = false)]
		public string Name { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
