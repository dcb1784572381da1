using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	[DataContract]
	public class GrantDefinition : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract]
	public class Grant : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract]
	public class GrantPost : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract]
	public class GrantWithRevoke : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
