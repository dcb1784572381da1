using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// The group that an organization's new users of a product are provisioned into.
	/// </summary>
	[DataContract]
	public class AutoProvisioning : IExtensibleDataObject
	{
		[DataMember]
		public int UID { get; set; }
		[DataMember]
		public int OrganizationUID { get; set; }
		[DataMember]
		public Guid ProductGuid { get; set; }
		[DataMember]
		public int GroupUID { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// One per organization and product.
	/// </summary>
	[DataContract(Name = "AutoProvisioning")]
	public class AutoProvisioningPost : IExtensibleDataObject
	{
		[DataMember(IsRequired = true)]
		public int OrganizationUID { get; set; }
		[DataMember(IsRequired = true)]
		public Guid ProductGuid { get; set; }
		[DataMember(IsRequired = true)]
		public int GroupUID { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Changes only the members that were sent.
	/// </summary>
	[DataContract(Name = "AutoProvisioning")]
	public class AutoProvisioningPut : IExtensibleDataObject
	{
		[DataMember(EmitDefaultValue = false)]
		public int? GroupUID { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
