namespace QUASAREN.Platform.Constants
{
	/// <summary>
	/// Values are implicit from zero; User is the default for an unset field.
	/// </summary>
	public enum EntityModes
	{
		User,
		Site,			// The Physical Location
		Enterprise
	}
}
