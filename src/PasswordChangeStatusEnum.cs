namespace QUASAREN.Platform
{
	/// <summary>
	/// Indicates the status of a users password.
	/// </summary>
	public enum PasswordChangeStatusEnum
	{
		/// <summary>
		/// Values are implicit from zero in declaration order, so inserting a member shifts every
		/// stored or serialized number after it.
		/// </summary>
		None,
		PasswordExipred,
		PasswordExpiredNoOldRequired
	}
}
