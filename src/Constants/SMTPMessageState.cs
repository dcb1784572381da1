using System.Runtime.Serialization;

namespace QUASAREN.Platform.Constants
{
    /// <summary>
    /// The state that the email is in
    /// </summary>
    [DataContract]
    public enum SMTPMessageState
    {
        /// <summary>
        /// Numbers are explicit and serialized by name; None at zero is the default for a message
        /// with no state.
        /// </summary>
        [EnumMember()]
        None = 0,
        [EnumMember()]
        Pending = 1,
        [EnumMember()]
        Sent = 2,
        [EnumMember()]
        Canceled = 3,
        [EnumMember()]
        Expired = 4
    }
}
