using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	[DataContract]
	public class AutoProvisioning : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract]
	public class AutoProvisioningPost : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract]
	public class AutoProvisioningPut : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
