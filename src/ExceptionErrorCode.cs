namespace QUASAREN.Platform
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The error codes of QUASARENExceptionDetail.ErrorCode; the host answers each with its HTTP
    /// status (see QUASARENErrorHandler).
    /// </summary>
    [DataContract]
    public enum ExceptionErrorCode
    {
        [EnumMember()]
        Unknown,
        [EnumMember()]
        InvalidParameter,
        [EnumMember()]
        NotFound,
        [EnumMember()]
        NotAuthenticated,
        [EnumMember()]
        Conflict
    }
}
