/*
 * Two states for a loadable: Down as 0, Up as 1.
 */
namespace QUASAREN.Platform
{
	public enum LoadableStatus
	{
		Down = 0,
		Up = 1
	}
}
