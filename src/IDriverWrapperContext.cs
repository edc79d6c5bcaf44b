using System;
using Print3d;

namespace DriverWrapperContracts
{
    /// <summary>
    /// Provides context of the executing driver
    /// </summary>
    public interface IDriverWrapperContext : INotifyEvent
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
        ///   Notifies device that properties have changed.
        /// </summary>
        /// <param name="properties">Properties that have changed.</param>
        void NotifyPropertiesChanged(Property[] properties);

        /// <summary>
        ///   Notifies device that processors have been released as result of a previously running operation.
        /// </summary>
        /// <param name="operationId">ID of operation processors have been released as part of.</param>
        /// <param name="processorIds">IDs of processors that have been released.</param>
        void NotifyProcessorsReleased(int operationId, Guid[] processorIds);

        /// <summary>
        /// Notifies device that upload state has changed.
        /// </summary>
        /// <param name="operationId">ID of operation.</param>
        /// <param name="state">State of upload.</param>
        void NotifyPrintDetailsStateChanged(int operationId, PrintDetailsState state);
    }
}
