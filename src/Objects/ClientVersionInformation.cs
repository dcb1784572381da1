using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// The version of a product that the caller runs on a device.
	/// </summary>
	[DataContract(Name = "ClientVersionInformation")]
	public class ClientVersionInformationPost : IExtensibleDataObject
	{
		[DataMember(IsRequired = true)]
		public Guid ProductGuid { get; set; }
		[DataMember(IsRequired = true)]
		public string DeviceName { get; set; }
		[DataMember(IsRequired = true)]
		public string Version { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// A submitted ClientVersionInformationPost, with who submitted it and when.
	/// </summary>
	[DataContract(Name = "ClientVersionInformation")]
	public class ClientVersionInformationInfo : IExtensibleDataObject
	{
		[DataMember]
		public int UID { get; set; }
		[DataMember]
		public string Login { get; set; }
		[DataMember]
		public int OrganizationUID { get; set; }
		[DataMember]
		public Guid ProductGuid { get; set; }
		[DataMember]
		public string DeviceName { get; set; }
		[DataMember]
		public string Version { get; set; }
		[DataMember]
		public DateTime DateSubmitted { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// One device of a user: its latest version, when it was last and how often submitted.
	/// </summary>
	[DataContract]
	public class DeviceUsageReport : IExtensibleDataObject
	{
		[DataMember]
		public string DeviceName { get; set; }
		[DataMember]
		public string Login { get; set; }
		[DataMember]
		public Guid ProductGuid { get; set; }
		[DataMember]
		public string Version { get; set; }
		[DataMember]
		public DateTime LastUsed { get; set; }
		[DataMember]
		public long UseCount { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
