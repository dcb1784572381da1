namespace QUASAREN.Platform
{
	/// <summary>
	/// Indicates which workflow is being used to change the user's password
	/// </summary>
	public enum PasswordChangeWorkflow
	{
		/// <summary>
		/// Implicit values start at zero; reordering members changes the numbers callers already
		/// persist or send.
		/// </summary>
		NormalChange,
		ForgotPassword,
		AdminChange
	}
}
