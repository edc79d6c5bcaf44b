using System;
using Print3d;

namespace DriverWrapperContracts
{
    /// <summary>
    ///   Provides a wrapper over individual drivers.
    /// </summary>
    public interface IDriverWrapper
    {
        /// <summary>
        /// Executes a driver operation.
        /// </summary>
        /// <param name="request">Request data.</param>
        /// <returns>Response from driver.</returns>
        OperationResponse ExecuteOperation(OperationRequest request);

        /// <summary>
        /// Aborts the operation asynchronously.
        /// </summary>
        /// <param name="operationId">Operation to abort</param>
        void AbortOperationAsync(int operationId);

        /// <summary>
        /// Pauses the operation asynchronously.
        /// </summary>
        /// <param name="operationId">Operation to pause</param>
        void PauseOperationAsync(int operationId);

        /// <summary>
        /// Resumes the operation asynchronously.
        /// </summary>
        /// <param name="operationId">Operation to resume</param>
        void ResumeOperationAsync(int operationId);

        /// <summary>
        ///  Notifies that progress has changed for an operation that is delegating processing to a processor.
        /// </summary>
        /// <param name="operationId">ID of the delegating operation.</param>
        /// <param name="report">Progress report.</param>
        void NotifyDelegatedOperationProgressChanged(int operationId, string report);

        /// <summary>
        /// Specifies processors of this device.
        /// </summary>
        ProcessorInformation[] Processors { get; }
    }
}
