using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	[DataContract]
	public class Message : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract]
	public class MessageSendObject : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
