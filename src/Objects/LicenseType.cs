using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// A kind of licence of a product; the seeded ones are LicenseTypeGuids.
	/// </summary>
	[DataContract]
	public class LicenseType : IExtensibleDataObject
	{
		[DataMember]
		public int UID { get; set; }
		[DataMember(IsRequired = true)]
		public Guid Guid { get; set; }
		[DataMember(IsRequired = true)]
		public string Name { get; set; }
		[DataMember(IsRequired = true)]
		public int ProductUID { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// An organization's licences of one type: how many, and how many are granted.
	/// </summary>
	[DataContract]
	public class LicenseSummary : IExtensibleDataObject
	{
		[DataMember]
		public int LicenseTypeUID { get; set; }
		[DataMember]
		public Guid LicenseTypeGuid { get; set; }
		[DataMember]
		public string LicenseTypeName { get; set; }
		[DataMember]
		public int Count { get; set; }
		[DataMember]
		public int Granted { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// What a license key says; LicenseKey is the key itself, which an import checks again.
	/// </summary>
	[DataContract]
	public class LicenseKeyDisposition : IExtensibleDataObject
	{
		[DataMember(IsRequired = true)]
		public string LicenseKey { get; set; }
		[DataMember]
		public Guid ProductGuid { get; set; }
		[DataMember]
		public Guid PartnerGuid { get; set; }
		[DataMember]
		public Guid LicenseTypeGuid { get; set; }
		[DataMember]
		public string OrganizationId { get; set; }
		[DataMember]
		public int Count { get; set; }
		[DataMember]
		public int Mode { get; set; }
		[DataMember]
		public DateTime ExpirationDate { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
