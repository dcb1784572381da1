using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	[DataContract]
	public class AuthenticationToken : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract]
	public class AuthenticationTokenPost : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract]
	public class AuthenticationTokenPut : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
