namespace QUASAREN.Platform.Constants
{
	/// <summary>
	/// The different backup types allowed
	/// </summary>
	public enum DatabaseBackupTypesEnum
	{
		/// <summary>
		/// Implicit values from zero; keep order stable because the numbers may be stored with
		/// backup records.
		/// </summary>
		Full,
		Differential,
		Log
	}
}
