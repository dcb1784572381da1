using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// A partner that licences are issued through.
	/// </summary>
	[DataContract(Name = "Partner")]
	public class Partner : IExtensibleDataObject
	{
		[DataMember(EmitDefaultValue = false)]
		public int UID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public Guid Guid { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Name { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int? OrganizationUID { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// A new partner; a Guid is made when none is sent.
	/// </summary>
	[DataContract(Name = "Partner")]
	public class PartnerPost : IExtensibleDataObject
	{
		[DataMember(IsRequired = true, EmitDefaultValue = false)]
		public string Name { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public Guid? Guid { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int? OrganizationUID { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Changes only the members that were sent.
	/// </summary>
	[DataContract(Name = "Partner")]
	public class PartnerPut : IExtensibleDataObject
	{
		[DataMember(EmitDefaultValue = false)]
		public string Name { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int? OrganizationUID { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
