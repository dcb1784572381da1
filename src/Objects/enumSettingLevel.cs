using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// Represents the settings levels used throughout the Platform
	/// </summary>
	[DataContract]
	public enum enumSettingLevel
	{
		/// <summary>
		/// Implicit values from zero; Organization is the default, and the setting level names in
		/// route parameters match these member names.
		/// </summary>
		[EnumMember()] Organization,
		[EnumMember()] Site,
		[EnumMember()] Group,
		[EnumMember()] User,
		[EnumMember()] Product,
		[EnumMember()] System
	}
}
