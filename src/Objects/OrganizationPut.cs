/*
 * Holds a partial update of an organization. Every data member is optional and every value type is
 * nullable. A null property therefore marks a field the caller left unset, while 0 or false remain
 * real values. Unlike OrganizationPost, default values are emitted here, so a null member
 * serializes as an explicit nil element; the one exception is NSADevelopmentMode, which is left
 * out.
 */
using System;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// Shares the Organization contract name with OrganizationPost, so both map to the same element
	/// name.
	/// </summary>
	[DataContract(Name = "Organization")]
	public class OrganizationPut : IExtensibleDataObject
	{

		/// <summary>
		/// Not required, unlike in OrganizationPost, so a message without Name leaves the property
		/// null instead of failing deserialization.
		/// </summary>
		[DataMember(IsRequired = false)]
		public string Name { get; set; }

		[DataMember(IsRequired = false)]
		public string Address1 { get; set; }

		[DataMember(IsRequired = false)]
		public string Address2 { get; set; }

		[DataMember(IsRequired = false)]
		public string Address3 { get; set; }

		[DataMember(IsRequired = false)]
		public string City { get; set; }

		[DataMember(IsRequired = false)]
		public string State { get; set; }

		[DataMember(IsRequired = false)]
		public string ZipCode { get; set; }

		[DataMember(IsRequired = false)]
		public string CountryCode { get; set; }

		[DataMember(IsRequired = false)]
		public string ContactName { get; set; }

		[DataMember(IsRequired = false)]
		public string Email { get; set; }

		[DataMember(IsRequired = false)]
		public string Id { get; set; }

		[DataMember(IsRequired = false)]
		public string LicensingMode { get; set; }

		[DataMember(IsRequired = false)]
		public string InstitutionCode { get; set; }

		[DataMember(IsRequired = false)]
		public string ActiveDirectoryConnectionString { get; set; }

		/// <summary>
		/// int? here versus int in OrganizationPost: a value of 0 now means zero days, and null
		/// means the element was absent or nil.
		/// </summary>
		[DataMember(IsRequired = false)]
		public int? PurgeAuditDays { get; set; }

		[DataMember(IsRequired = false)]
		public int? PurgeMessagesDays { get; set; }

		[DataMember(IsRequired = false)]
		public int? DefaultSiteUID { get; set; }

		[DataMember(IsRequired = false)]
		public string OnPremiseQUASARENRecorders { get; set; }

		/// <summary>
		/// Nullable, so false can be sent on purpose and told apart from not sent.
		/// </summary>
		[DataMember(IsRequired = false)]
		public bool? Disabled { get; set; }

		[DataMember(IsRequired = false)]
		public string OnPremiseNMSPS360 { get; set; }

		[DataMember(IsRequired = false)]
		public int? NMCInactivityTimeOutMinutes { get; set; }

		[DataMember(IsRequired = false)]
		public bool? ChangePasswordOnFirstLogin  { get; set; }

		[DataMember(IsRequired = false)]
		public int? PasswordExpireDays  { get; set; }

		[DataMember(IsRequired = false)]
		public byte? NotifyUserPasswordExpireDays  { get; set; }

		[DataMember(IsRequired = false)]
		public byte? PasswordMinimumLength  { get; set; }

		[DataMember(IsRequired = false)]
		public bool? PasswordHasBothUpperLower  { get; set; }

		[DataMember(IsRequired = false)]
		public bool? PasswordHasOneNumericalChar  { get; set; }

		[DataMember(IsRequired = false)]
		public bool? PasswordHasOneSpecialChar  { get; set; }

		[DataMember(IsRequired = false)]
		public string OnPremiseQUASARENSpeechAnywhere { get; set; }

		[DataMember(IsRequired = false)]
		public int? CreatingPartnerUID { get; set; }

		[DataMember(IsRequired = false)]
		public int? DevelopmentPartnerUID { get; set; }

		[DataMember(IsRequired = false)]
		public DateTime? DateDisabled { get; set; }

		[DataMember(IsRequired = false)]
		public byte? PasswordEnforceHistory { get; set; }

		[DataMember(IsRequired = false)]
		public short? PasswordMaxAgeDays { get; set; }

		[DataMember(IsRequired = false)]
		public short? PasswordMinAgeDays { get; set; }

		[DataMember(IsRequired = false)]
		public byte? PasswordMinLength { get; set; }

		[DataMember(IsRequired = false)]
		public bool? PasswordMustMeetComplexityRequirements { get; set; }

		[DataMember(IsRequired = false)]
		public short? PasswordResetLinkExpiresAfterHours { get; set; }

		[DataMember(IsRequired = false)]
		public byte? PasswordLockoutAfterHowManyAttempts { get; set; }

		[DataMember(IsRequired = false)]
		public short? PasswordLockoutDurationMinutes { get; set; }

		/// <summary>
		/// The only member with EmitDefaultValue = false, so a null value is dropped instead of
		/// written as nil.
		/// </summary>
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public bool? NSADevelopmentMode { get; set; }

		/// <summary>
		/// Not a data member; it keeps unknown elements for the round trip, as in OrganizationPost.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

	}
}
