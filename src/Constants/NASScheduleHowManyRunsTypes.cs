namespace QUASAREN.Platform.Constants
{
	/// <summary>
	/// The types of runs for which you wish to schedule on.
	/// </summary>
	public enum NASScheduleHowManyRunsTypes : byte
	{
		/// <summary>
		/// Byte-backed; Immediate is zero and therefore the default when no value is set.
		/// </summary>
		Immediate,
		OneTimeOnly,
		Recurring
	}
}
