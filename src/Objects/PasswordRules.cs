using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	[DataContract]
	public class PasswordRules : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
