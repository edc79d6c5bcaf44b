using System;

namespace DriverWrapperContracts
{
    /// <summary>
    /// Controls if a property should be written to log.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    sealed class WriteToLogAttribute : Attribute
    {
    }
}
