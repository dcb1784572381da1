/*
 * Four kinds of loadable, numbered from 1, so 0 has no name.
 */
namespace QUASAREN.Platform
{
	public enum LoadableType
	{
		PlatformService = 1,
		ApplicationService = 2,
		AuthenticationProvider = 3,
		HIMDataConnector = 4
	}
}
