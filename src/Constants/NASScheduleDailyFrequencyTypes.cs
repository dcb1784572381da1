namespace QUASAREN.Platform.Constants
{
	/// <summary>
	/// The daily frequency that you wish to run on
	/// </summary>
	public enum NASScheduleDailyFrequencyTypes : byte
	{
		/// <summary>
		/// Byte-backed with implicit values; Once is zero and is the default for an unset field.
		/// </summary>
		Once,
		Every
	}
}
