using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// A kind of grant, from the schema's seed rows.
	/// </summary>
	[DataContract]
	public class GrantDefinition : IExtensibleDataObject
	{
		[DataMember]
		public int UID { get; set; }
		[DataMember]
		public Guid Guid { get; set; }
		[DataMember]
		public string Name { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Description { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// A grant of a definition on an object (ObjectUID 0 with Global), held by a user or a group.
	/// </summary>
	[DataContract]
	public class Grant : IExtensibleDataObject
	{
		[DataMember]
		public int UID { get; set; }
		[DataMember]
		public Guid GrantGuid { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string GrantName { get; set; }
		[DataMember]
		public ObjectType ObjectType { get; set; }
		[DataMember]
		public int ObjectUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int? UserUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int? GroupUID { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// A grant and whether the caller may revoke it: whether it may modify the grant's object.
	/// </summary>
	[DataContract]
	public class GrantWithRevoke : Grant
	{
		[DataMember]
		public bool CanRevoke { get; set; }
	}

	/// <summary>
	/// A grant to give or revoke: exactly one of UserUID and GroupUID holds it.
	/// </summary>
	[DataContract(Name = "Grant")]
	public class GrantPost : IExtensibleDataObject
	{
		[DataMember(IsRequired = true)]
		public Guid GrantGuid { get; set; }
		[DataMember]
		public ObjectType ObjectType { get; set; }
		[DataMember]
		public int ObjectUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int? UserUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int? GroupUID { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
