namespace DriverWrapperContracts
{
    /// <summary>
    ///   Provides a wrapper over individual monitors.
    /// </summary>
    public interface IMonitorWrapper
    {
        /// <summary>
        ///   Executes monitor operation.
        /// </summary>
        /// <param name="request">Request data.</param>
        /// <returns>Response from monitor.</returns>
        OperationResponse ExecuteOperation(OperationRequest request);
    }
}
