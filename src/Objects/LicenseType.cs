using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	[DataContract]
	public class LicenseType : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract]
	public class LicenseSummary : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract]
	public class LicenseKeyDisposition : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
