using System;
using System.IO;

namespace Print3d.Utilities
{
    /// <summary>
    ///   Provides information about loaded assemblies.
    /// </summary>
    public static class AssemblyHelper
    {
        /// <summary>
        ///   Gets the directory of the file that the assembly of the given type was loaded from.
        /// </summary>
        public static string GetAssemblyDirectory(Type type)
        {
            return Path.GetDirectoryName(type.Assembly.Location);
        }
    }
}
