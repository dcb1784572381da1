/*
 * Lists password validation outcomes, serialized by name through data contracts; Success is the
 * first member, so its value is zero.
 */
using System.Runtime.Serialization;

namespace QUASAREN.Platform
{
	/// <summary>
	/// Enumerates possible password validation errors
	/// </summary>
	[DataContract]
	public enum PasswordValidationEnum
	{
		[EnumMember()]
		Success,
		[EnumMember()]
		PasswordExceedsMaxLength,
		[EnumMember()]
		PasswordFailMinLength,
		[EnumMember()]
		PasswordFailsComplexity,
		[EnumMember()]
		PasswordFailsHistory,
		[EnumMember()]
		PasswordContainsIllegalChar,
		[EnumMember()]
		PasswordFailedMinAge
	}
}
