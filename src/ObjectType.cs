/*
 * Scope levels stored as a short, from Global at 0 to Group at 3.
 */
namespace QUASAREN.Platform
{
	public enum ObjectType : short
	{
		Global = 0,
		Organization = 1,
		Site = 2,
		Group = 3
	}
}
