namespace QUASAREN.Platform.Constants
{
	/// <summary>
	/// The type of license a site has - either by account, or by site
	/// </summary>
	public enum LicensingMode : byte
	{
		/// <summary>
		/// Stored as a byte, so values must stay within 0 to 255; ByAccount is the default.
		/// </summary>
		ByAccount,
		BySite
	}
}
