using System;

namespace QUASAREN.Platform.Constants
{
	/// <summary>
	/// The different mobile phone providers available
	/// </summary>
	[Obsolete("Do not use")]
	public enum MobilePhoneProviders
	{
		/// <summary>
		/// Values are explicit and start at 1, so zero names no provider; keep existing numbers
		/// unchanged.
		/// </summary>
		Alltel = 1,
		ATandT = 2,
		BoostMobile = 3,
		SprintNextel = 4,
		SprintPCS = 5,
		TMobile = 6,
		USCellular = 7,
		Verizon = 8,
		VirginMobileUSA = 9
	}
}
