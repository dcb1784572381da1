/*
 * Defines three User data contracts: User is read back and has no password member, UserPost
 * creates a user and must carry OrganizationUID, Login and Password, and UserPut edits only what
 * is present. Every data member skips default values when written, so false and zero are not
 * emitted.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// A user of an organization, possibly at one of its sites; the password is never read back.
	/// </summary>
	[DataContract(Name = "User")]
	public class User : IExtensibleDataObject
	{
		[DataMember(EmitDefaultValue = false)]
		public int UID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int OrganizationUID { get; set; }
		/// <summary>
		/// Nullable, so a user with no site reads back without SiteUID.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int? SiteUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Login { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string FirstName { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string LastName { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string EmailAddress { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string NPI { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string NHID { get; set; }
		/// <summary>
		/// With EmitDefaultValue = false an enabled user's Disabled is left out, so a reader must
		/// treat its absence as false.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool Disabled { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// A new user with a login and a first password.
	/// </summary>
	[DataContract(Name = "User")]
	public class UserPost : IExtensibleDataObject
	{
		[DataMember(IsRequired = true, EmitDefaultValue = false)]
		public int OrganizationUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int? SiteUID { get; set; }
		[DataMember(IsRequired = true, EmitDefaultValue = false)]
		public string Login { get; set; }
		/// <summary>
		/// The first password; IsRequired makes a body without it fail to deserialize, which
		/// RequestFormatter answers as 400.
		/// </summary>
		[DataMember(IsRequired = true, EmitDefaultValue = false)]
		public string Password { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string FirstName { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string LastName { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string EmailAddress { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string NPI { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string NHID { get; set; }
		/// <summary>
		/// A plain bool, so a new user is enabled unless Disabled is sent as true.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool Disabled { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Changes only the members that were sent; the password changes through its own calls.
	/// </summary>
	[DataContract(Name = "User")]
	public class UserPut : IExtensibleDataObject
	{
		[DataMember(EmitDefaultValue = false)]
		public int? SiteUID { get; set; }
		/// <summary>
		/// Login can be changed here; sign-in matches it case-insensitively through lower(u.Login)
		/// in AuthenticationSvc.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string Login { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string FirstName { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string LastName { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string EmailAddress { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string NPI { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string NHID { get; set; }
		/// <summary>
		/// Nullable so that an omitted Disabled stays null, distinct from sending false to enable
		/// the user again.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool? Disabled { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
