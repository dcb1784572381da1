namespace QUASAREN.Platform.Constants
{
	/// <summary>
	/// The Enumerated values for the type of days you wish to run
	/// </summary>
	public enum NASScheduleOccuranceTypes : byte
	{
		/// <summary>
		/// Byte-backed with implicit values from zero; reordering changes stored schedule numbers.
		/// </summary>
		Daily,
		Weekly,
		Monthly
	}
}
