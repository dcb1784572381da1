namespace QUASAREN.Platform
{
	/// <summary>
	/// Indicates why the sending or the creation of the URL for resetting the password failed
	/// </summary>
	public enum PasswordResetFailureEnum
	{
		/// <summary>
		/// Success must stay first so it keeps value zero, which is also the default of an unset
		/// field.
		/// </summary>
		Success,
		Missingnmsresetpwdlink,
		Missinghref
	}
}
