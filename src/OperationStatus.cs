namespace DriverWrapperContracts
{
    /// <summary>
    ///   Specifies status of operation.
    /// </summary>
    public enum OperationStatus
    {
        /// <summary>
        ///   Default value.
        /// </summary>
        None = 0,

        /// <summary>
        ///   Specifies that operation has completed.
        /// </summary>
        Completed,

        /// <summary>
        ///   Specifies that operation has been partially completed.
        /// </summary>
        PartiallyCompleted,

        /// <summary>
        ///   Specifies that operation has failed. Refer to <see cref="OperationResponse.FailureReason" /> for details.
        /// </summary>
        Failed,

        /// <summary>
        ///   Specifies that operation has been aborted.
        /// </summary>
        Aborted,

        /// <summary>
        ///   Specifies that operation is not supported by driver.
        /// </summary>
        NotSupported,

        /// <summary>
        ///   Specifies that operation has already been processed.
        /// </summary>
        AlreadyProcessed,

        /// <summary>
        /// Specifies that a network operation of a driver has timed out.
        /// </summary>
        Timeout,
    }
}
