using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	[DataContract]
	public class PlatformStatus : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
