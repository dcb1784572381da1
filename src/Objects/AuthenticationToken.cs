using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// A token that names an organization; Email and Domain are filled when include names them. The
	/// token made for Speech is named Speech.
	/// </summary>
	[DataContract]
	public class AuthenticationToken : IExtensibleDataObject
	{
		[DataMember]
		public int UID { get; set; }
		[DataMember]
		public int OrganizationUID { get; set; }
		[DataMember]
		public Guid TokenGuid { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Name { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Email { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int? DomainUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public Domain Domain { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// A new token; its TokenGuid is made.
	/// </summary>
	[DataContract(Name = "AuthenticationToken")]
	public class AuthenticationTokenPost : IExtensibleDataObject
	{
		[DataMember(IsRequired = true)]
		public int OrganizationUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Name { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Email { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int? DomainUID { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Changes only the members that were sent.
	/// </summary>
	[DataContract(Name = "AuthenticationToken")]
	public class AuthenticationTokenPut : IExtensibleDataObject
	{
		[DataMember(EmitDefaultValue = false)]
		public string Name { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Email { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int? DomainUID { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
