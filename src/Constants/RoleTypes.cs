/*
 * Names the product roles a user can hold; data contracts serialize them by member name, and their
 * integers are assigned explicitly.
 */
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Constants
{
	[DataContract]
	public enum RoleTypes
	{
		[EnumMember()]
		Unknown = 0,

		[EnumMember()]
		NMCAdministrator = 1,

		[EnumMember()]
		DragonMedicalAuthor = 2,

		[EnumMember()]
		SpeechAnywhere = 3,

		[EnumMember()]
		DMMR = 4,

		[EnumMember()]
		TurboRecorder = 5,

		[EnumMember()]
		Reporting = 6,

		[EnumMember()]
		MTCollection = 7,

		/// <summary>
		/// Values jump from 7 to 20 and then to 50, so each integer comes from its assignment and
		/// not from its position.
		/// </summary>
		[EnumMember()]
		User = 20,

		[EnumMember()]
		CLU = 50
	}
}
