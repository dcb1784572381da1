/*
 * Defines three data contracts that share the serialized name Site: Site is what is read back,
 * SitePost creates one and SitePut edits one. Every member uses EmitDefaultValue = false, so a
 * zero int or a null string is left out of the XML rather than written as a default.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// A site (physical location) of an organization; SiteID numbers it within the organization.
	/// </summary>
	[DataContract(Name = "Site")]
	public class Site : IExtensibleDataObject
	{
		/// <summary>
		/// A zero UID is not emitted, so a Site without one serializes without the member.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int UID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int OrganizationUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Name { get; set; }
		/// <summary>
		/// SiteID is the organization-local number, separate from the global UID.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int SiteID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Address1 { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Address2 { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string City { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string State { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string ZipCode { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string NPI { get; set; }
		/// <summary>
		/// ExtensionData keeps members this contract does not know, so a round trip does not drop
		/// them.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// A new site; SiteID 0 takes the organization's next free site id.
	/// </summary>
	[DataContract(Name = "Site")]
	public class SitePost : IExtensibleDataObject
	{
		/// <summary>
		/// IsRequired makes deserialization fail when OrganizationUID or Name is absent from the
		/// body; RequestFormatter turns that failure into a 400.
		/// </summary>
		[DataMember(IsRequired = true, EmitDefaultValue = false)]
		public int OrganizationUID { get; set; }
		[DataMember(IsRequired = true, EmitDefaultValue = false)]
		public string Name { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int SiteID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Address1 { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Address2 { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string City { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string State { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string ZipCode { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string NPI { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Changes only the members that were sent.
	/// </summary>
	[DataContract(Name = "Site")]
	public class SitePut : IExtensibleDataObject
	{
		[DataMember(EmitDefaultValue = false)]
		public string Name { get; set; }
		/// <summary>
		/// Nullable here, unlike in SitePost, so an omitted SiteID stays null and can be told apart
		/// from an explicit 0.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int? SiteID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Address1 { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Address2 { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string City { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string State { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string ZipCode { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string NPI { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
