using Nordeno.Security;

namespace DriverWrapperContracts
{
    /// <summary>
    /// Encapsulates device property.
    /// </summary>
    public struct Property
    {
        /// <summary>
        /// Specifies name of property.
        /// </summary>
        [InsecureString]
        public string Name { get; set; }

        /// <summary>
        /// Specifies value of property.
        /// </summary>
        [InsecureString]
        public object Value { get; set; }
    }
}
