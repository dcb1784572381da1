/*
 * Carries one organization's password policy as a data contract; AuthenticationSvc.Account derives
 * from it, so a single query row fills both these rules and the user's sign-in state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// An organization's password members, named as on Organization.
	/// </summary>
	[DataContract]
	public class PasswordRules : IExtensibleDataObject
	{
		[DataMember]
		public int OrganizationUID { get; set; }
		[DataMember]
		public byte PasswordMinLength { get; set; }
		/// <summary>
		/// Validate requires the larger of this and PasswordMinLength, so 6 here and 8 there
		/// demands 8 characters.
		/// </summary>
		[DataMember]
		public byte PasswordMinimumLength { get; set; }
		[DataMember]
		public bool PasswordMustMeetComplexityRequirements { get; set; }
		[DataMember]
		public bool PasswordHasBothUpperLower { get; set; }
		[DataMember]
		public bool PasswordHasOneNumericalChar { get; set; }
		[DataMember]
		public bool PasswordHasOneSpecialChar { get; set; }
		[DataMember]
		public byte PasswordEnforceHistory { get; set; }
		[DataMember]
		public short PasswordMinAgeDays { get; set; }
		[DataMember]
		public short PasswordMaxAgeDays { get; set; }
		/// <summary>
		/// When above zero it takes precedence over PasswordMaxAgeDays in StartSession's expiry
		/// check.
		/// </summary>
		[DataMember]
		public int PasswordExpireDays { get; set; }
		[DataMember]
		public bool ChangePasswordOnFirstLogin { get; set; }
		/// <summary>
		/// Zero turns lockout off in SignIn.
		/// </summary>
		[DataMember]
		public byte PasswordLockoutAfterHowManyAttempts { get; set; }
		[DataMember]
		public short PasswordLockoutDurationMinutes { get; set; }
		[DataMember]
		public short PasswordResetLinkExpiresAfterHours { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
