using System.Runtime.Serialization;

namespace Print3d
{
    /// <summary>
    ///   Describes a processor of a device; it travels inside the request and response data contracts.
    /// </summary>
    [DataContract]
    public sealed class ProcessorInformation
    {
    }
}
