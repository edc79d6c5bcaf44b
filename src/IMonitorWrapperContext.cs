using System;
using Print3d;

namespace DriverWrapperContracts
{
    /// <summary>
    /// Provides context of the executing driver
    /// </summary>
    public interface IMonitorWrapperContext : INotifyEvent
    {
        /// <summary>
        ///   Gets wrapper api version.
        /// </summary>
        Version ApiVersion { get; }

        /// <summary>
        ///   Gets ID of a device.
        /// </summary>
        Guid DeviceId { get; }

        /// <summary>
        ///   Gets ID of device model.
        /// </summary>
        Guid DeviceModelId { get; }

        /// <summary>
        ///   Gets thread-safe log.
        /// </summary>
        LogBase Log { get; }

        /// <summary>
        /// Tries to get a upload request that is associated with the upload.
        /// </summary>
        /// <param name="uploadId">ID of upload.</param>
        /// <returns>Print request associated with the upload.</returns>
        PrintRequest TryGetPrintRequest(string uploadId);

        /// <summary>
        ///   Notifies device that device state has changed.
        /// </summary>
        /// <param name="xmlReport"> XML document containing device state information </param>
        void NotifyDeviceStateChanged(string xmlReport);

        /// <summary>
        /// Notifies device that upload state has changed.
        /// </summary>
        /// <param name="uploadId">ID of upload.</param>
        /// <param name="state">State of upload.</param>
        void NotifyPrintDetailsStateChanged(string uploadId, PrintDetailsState state);
    }
}
