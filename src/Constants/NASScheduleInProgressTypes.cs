namespace QUASAREN.Platform.Constants
{
	/// <summary>
	/// The values that reflect the status of the schedule's execution.
	/// </summary>
	public enum NASScheduleInProgressTypes : byte
	{
		/// <summary>
		/// Byte-backed; Pending is zero, so a freshly created record reads as pending.
		/// </summary>
		Pending,
		Running,
		Completed
	}
}
