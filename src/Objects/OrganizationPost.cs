/*
 * Holds the data for creating an organization as a data contract. Every data member sets
 * EmitDefaultValue = false, so nulls, zeros and false are left out when serialized. As a result, a
 * receiver cannot tell an explicit 0 or false from an absent one in the non-nullable members.
 * ExtensionData, from IExtensibleDataObject, keeps any elements the contract does not define, so
 * they survive a round trip.
 */
using System;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// The contract name Organization is shared with OrganizationPut. With no Order set,
	/// DataContractSerializer writes the members in alphabetical order.
	/// </summary>
	[DataContract(Name = "Organization")]
	public class OrganizationPost : IExtensibleDataObject
	{

		/// <summary>
		/// Name, Email and Id are the only required members, so deserializing a message without one
		/// of them throws. Because default values are also suppressed, serializing one of them
		/// while it is null throws as well.
		/// </summary>
		[DataMember(IsRequired = true, EmitDefaultValue = false)]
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

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public string CountryCode { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string ContactName { get; set; }

		[DataMember(IsRequired = true, EmitDefaultValue = false)]
		public string Email { get; set; }

		[DataMember(IsRequired = true, EmitDefaultValue = false)]
		public string Id { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string LicensingMode { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string InstitutionCode { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string ActiveDirectoryConnectionString { get; set; }

		/// <summary>
		/// A non-nullable int, so an omitted value reads back as 0, which is also the value that is
		/// never written.
		/// </summary>
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public int PurgeAuditDays { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public int PurgeMessagesDays { get; set; }

		/// <summary>
		/// Nullable, so here null is what gets omitted, while 0 is written.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int? DefaultSiteUID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string OnPremiseQUASARENRecorders { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool Disabled { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string OnPremiseNMSPS360 { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public int NMCInactivityTimeOutMinutes { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public bool ChangePasswordOnFirstLogin  { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public int PasswordExpireDays  { get; set; }

		/// <summary>
		/// A byte limits this count to the range 0 through 255.
		/// </summary>
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public byte NotifyUserPasswordExpireDays  { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public byte PasswordMinimumLength  { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public bool PasswordHasBothUpperLower  { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public bool PasswordHasOneNumericalChar  { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public bool PasswordHasOneSpecialChar  { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string OnPremiseQUASARENSpeechAnywhere { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? CreatingPartnerUID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? DevelopmentPartnerUID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public DateTime? DateDisabled { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public byte PasswordEnforceHistory { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public short PasswordMaxAgeDays { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public short PasswordMinAgeDays { get; set; }

		/// <summary>
		/// A separate member from PasswordMinimumLength; each is serialized under its own name.
		/// </summary>
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public byte PasswordMinLength { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public bool PasswordMustMeetComplexityRequirements { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public short PasswordResetLinkExpiresAfterHours { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public byte PasswordLockoutAfterHowManyAttempts { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public short PasswordLockoutDurationMinutes { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public bool NSADevelopmentMode { get; set; }

		/// <summary>
		/// Not a data member; the serializer fills it with unknown elements on read and writes them
		/// back out.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

	}
}
