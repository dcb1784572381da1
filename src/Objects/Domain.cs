using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	[DataContract]
	public class Domain : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract]
	public class DomainPost : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract]
	public class DomainPut : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
