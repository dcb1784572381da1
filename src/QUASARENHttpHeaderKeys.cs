/*
 * Holds custom HTTP header names as string constants. Because they are const, their values are
 * copied into every assembly that references them, so a rename reaches those assemblies only after
 * they are rebuilt.
 */
namespace QUASAREN.Platform
{
	public static class QUASARENHttpHeaderKeys
	{
		public const string ProductIdentification = "QUASARENProduct";
		public const string ReliableReads = "QUASARENReliableReads";
		public const string Node = "QUASARENNode";
		public const string CallDuration = "QUASARENCallDuration";
		public const string CallStart = "QUASARENCallStart";
		public const string CallEnd = "QUASARENCallEnd";
		public const string SessionExpiration = "QUASARENSessionExpiration";
		public const string SMTPMessageState = "QUASARENSMTPMessageState";
	}
}
