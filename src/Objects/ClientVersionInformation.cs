using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	[DataContract]
	public class ClientVersionInformationPost : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract]
	public class ClientVersionInformationInfo : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract]
	public class DeviceUsageReport : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
