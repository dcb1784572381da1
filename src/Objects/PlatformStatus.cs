using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// The server's time (UTC) and the node that answered.
	/// </summary>
	[DataContract]
	public class PlatformStatus : IExtensibleDataObject
	{
		[DataMember]
		public DateTime ServerTime { get; set; }
		[DataMember]
		public string QUASARENNode { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
