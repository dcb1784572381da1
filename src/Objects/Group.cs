using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// A group of an organization; it grants its role to its members.
	/// </summary>
	[DataContract(Name = "Group")]
	public class Group : IExtensibleDataObject
	{
		[DataMember(EmitDefaultValue = false)]
		public int UID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int OrganizationUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Name { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int RoleUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Description { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// A new group.
	/// </summary>
	[DataContract(Name = "Group")]
	public class GroupPost : IExtensibleDataObject
	{
		[DataMember(IsRequired = true, EmitDefaultValue = false)]
		public int OrganizationUID { get; set; }
		[DataMember(IsRequired = true, EmitDefaultValue = false)]
		public string Name { get; set; }
		[DataMember(IsRequired = true, EmitDefaultValue = false)]
		public int RoleUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Description { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Changes only the members that were sent.
	/// </summary>
	[DataContract(Name = "Group")]
	public class GroupPut : IExtensibleDataObject
	{
		[DataMember(EmitDefaultValue = false)]
		public string Name { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int? RoleUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Description { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// A user's membership of a group, in the order of the user's groups.
	/// </summary>
	[DataContract(Name = "GroupEnrollment")]
	public class GroupEnrollment : IExtensibleDataObject
	{
		[DataMember()]
		public int UserUID { get; set; }
		[DataMember()]
		public int GroupUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string GroupName { get; set; }
		[DataMember()]
		public int Sequence { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
