using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// A product of the platform, from the schema's seed rows.
	/// </summary>
	[DataContract(Name = "Product")]
	public class Product : IExtensibleDataObject
	{
		[DataMember(EmitDefaultValue = false)]
		public int UID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public Guid Guid { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Name { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// A role that a group grants, seeded from RoleTypes: UID is the RoleTypes value.
	/// </summary>
	[DataContract(Name = "Role")]
	public class Role : IExtensibleDataObject
	{
		[DataMember(EmitDefaultValue = false)]
		public int UID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Name { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
