using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// Moves the source organization's sites, users, groups, domains, tokens, licences and
	/// auto-provisioning into the target organization, and disables the source.
	/// </summary>
	[DataContract]
	public class MigrateOrganizationData : IExtensibleDataObject
	{
		[DataMember(IsRequired = true)]
		public int SourceOrganizationUID { get; set; }
		[DataMember(IsRequired = true)]
		public int TargetOrganizationUID { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
