/*
 * Organization is the read-back shape of an organization, its members named as the columns that
 * Dapper fills. Every member has EmitDefaultValue false, so a zero, false or null value is left
 * out when serialized. A missing member reads back as that same default, so values still
 * round-trip. Given to Database.Values, a non-nullable member is never null and so always counts
 * as sent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// An organization as read back: what OrganizationPost and OrganizationPut carry, its UID, and
	/// its Sites when include names them. LicensingMode holds a LicensingMode name.
	/// </summary>
	[DataContract(Name = "Organization")]
	public class Organization : IExtensibleDataObject
	{
		/// <summary>
		/// A UID of 0 is not written, so the reader sees no UID member rather than 0.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int UID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Name { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Address1 { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Address2 { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Address3 { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string City { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string State { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string ZipCode { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string CountryCode { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string ContactName { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Email { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Id { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string LicensingMode { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string InstitutionCode { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string ActiveDirectoryConnectionString { get; set; }
		/// <summary>
		/// A value of 0 is left out of the output, and a caller reading it back gets 0 again.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int PurgeAuditDays { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int PurgeMessagesDays { get; set; }
		/// <summary>
		/// Being nullable, its default is null: null is left out, but a UID of 0 is still written,
		/// unlike UID above.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int? DefaultSiteUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string OnPremiseQUASARENRecorders { get; set; }
		/// <summary>
		/// An enabled organization is serialized with no Disabled member, since false is the
		/// default.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool Disabled { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string OnPremiseNMSPS360 { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int NMCInactivityTimeOutMinutes { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public bool ChangePasswordOnFirstLogin { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int PasswordExpireDays { get; set; }
		/// <summary>
		/// A byte holds 0 to 255 days; 0 is left out of the output.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public byte NotifyUserPasswordExpireDays { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public byte PasswordMinimumLength { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public bool PasswordHasBothUpperLower { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public bool PasswordHasOneNumericalChar { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public bool PasswordHasOneSpecialChar { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string OnPremiseQUASARENSpeechAnywhere { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int? CreatingPartnerUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int? DevelopmentPartnerUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public DateTime? DateDisabled { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public byte PasswordEnforceHistory { get; set; }
		/// <summary>
		/// A short holds at most 32767 days; 0 is left out, as for the byte members.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public short PasswordMaxAgeDays { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public short PasswordMinAgeDays { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public byte PasswordMinLength { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public bool PasswordMustMeetComplexityRequirements { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public short PasswordResetLinkExpiresAfterHours { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public byte PasswordLockoutAfterHowManyAttempts { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public short PasswordLockoutDurationMinutes { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public bool NSADevelopmentMode { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string NPI { get; set; }
		/// <summary>
		/// Left out only when null; an empty list is not a default value, so it is still written.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public List<Site> Sites { get; set; }
		/// <summary>
		/// Keeps members the serializer read but this class does not declare, so they are written
		/// back on the next serialization.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
