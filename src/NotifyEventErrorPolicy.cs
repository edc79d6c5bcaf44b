using System.Runtime.Serialization;

namespace DriverWrapperContracts
{
    /// <summary>
    ///   Specifies error handling policy for notifications.
    /// </summary>
    [DataContract]
    public enum NotifyEventErrorPolicy
    {
        /// <summary>
        ///   Specifies that errors occurred in event handling cause associated request to fail.
        /// </summary>
        [EnumMember]
        FailFast,

        /// <summary>
        ///   Specifies that errors should be reported back as failed, but not terminate the request.
        /// </summary>
        [EnumMember]
        Fail,

        /// <summary>
        ///   Specifies that handling of notification should be ignored and not reported.
        /// </summary>
        [EnumMember]
        Ignore,
    }
}
