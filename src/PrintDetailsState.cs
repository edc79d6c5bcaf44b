namespace DriverWrapperContracts
{
    /// <summary>
    /// Encapsulates current state of upload.
    /// </summary>
    public struct PrintDetailsState
    {
        /// <summary>
        /// Specifies log of the operation.
        /// </summary>
        public string Log { get; set; }

        /// <summary>
        /// Specifies if the upload has attachments.
        /// </summary>
        public bool Attachments { get; set; }

        /// <summary>
        /// Specifies if the upload has completed.
        /// </summary>
        public bool Complete { get; set; }
    }
}
