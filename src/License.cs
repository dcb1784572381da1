using System;
using System.Runtime.Serialization;

namespace QUASAREN.Platform
{
	/// <summary>
	/// In namespace QUASAREN.Platform, like LicenseGrant, so that System.ComponentModel.License
	/// does not hide it.
	/// </summary>
	[DataContract]
	public class License : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
