/*
 * Lists the two time units a recurring schedule's interval can count in.
 */
namespace QUASAREN.Platform.Constants
{
	public enum NASScheduleOccursEveryWhatTypes : byte
	{
		Minutes,
		Hours
	}
}
