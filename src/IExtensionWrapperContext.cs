namespace DriverWrapperContracts
{
    /// <summary>
    /// Provides association context of wrappers within composite driver.
    /// </summary>
    public interface IExtensionWrapperContext
    {
        /// <summary>
        /// Executes passed request on receiving driver wrapper.
        /// </summary>
        /// <param name="request">Request to execute.</param>
        /// <returns>Response to request.</returns>
        OperationResponse DelegateOperation(OperationRequest request);
    }
}
