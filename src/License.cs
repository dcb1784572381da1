using System;
using System.Runtime.Serialization;

namespace QUASAREN.Platform
{
	/// <summary>
	/// Count seats of a license type that an organization holds, for an EntityModes mode and
	/// maybe a partner, until ExpiresOn; Granted of them are granted. In namespace
	/// QUASAREN.Platform, like LicenseGrant, so that System.ComponentModel.License does not hide it.
	/// </summary>
	[DataContract]
	public class License : IExtensibleDataObject
	{
		[DataMember]
		public int UID { get; set; }
		[DataMember]
		public int OrganizationUID { get; set; }
		[DataMember]
		public int LicenseTypeUID { get; set; }
		[DataMember]
		public Guid LicenseTypeGuid { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int? PartnerUID { get; set; }
		[DataMember]
		public int EntityMode { get; set; }
		[DataMember]
		public int Count { get; set; }
		[DataMember]
		public int Granted { get; set; }
		[DataMember]
		public DateTime ExpiresOn { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
