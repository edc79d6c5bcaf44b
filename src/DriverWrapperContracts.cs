/*
 * Picks and loads the wrapper assembly that hosts a driver or monitor, and converts and compares
 * lists of driver API versions. The load methods read the target file's PE header. A pure managed
 * assembly needs API 1.5 or later and goes to the CLR wrapper. Any other file goes to the native
 * wrapper built for the process bitness. In a 32-bit process, the static constructor first
 * preloads a native base library and keeps its handle in a static field. OperationContext holds a
 * per-thread current instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Nordeno.Reflection;
using Nordeno.Runtime.InteropServices;
using Nordeno.Security;
using Nordeno.Windows;
using Print3d;
using Print3d.Utilities;

namespace DriverWrapperContracts
{
    /// <summary>
    ///   Provides a factory for publicly accessible objects defined in the current assembly.
    /// </summary>
    public static class Configuration
    {
        public static readonly IEnumerable<Version> ApiVersions = ImmutableArray.Create(new Version(1, 4), new Version(1, 5));

        /// <summary>
        /// Wrapper paths resolve in the folder holding this assembly, and a 32-bit process uses
        /// DriverWrapper32.dll.
        /// </summary>
        private static readonly string DriverClrWrapperPath = Path.Combine(AssemblyHelper.GetAssemblyDirectory(typeof(Configuration)), "DriverClrWrapper.dll");
        private static readonly string DriverWrapperPath = Path.Combine(AssemblyHelper.GetAssemblyDirectory(typeof(Configuration)), Environment.Is64BitProcess ? "DriverWrapper.dll" : "DriverWrapper32.dll");

        /// <summary>
        /// Static field initializers run before this body, including DriverBase32Path declared
        /// below, so the path is already set when the preload runs.
        /// </summary>
        static Configuration()
        {
            if (!Environment.Is64BitProcess)
            {
                PreLoadDriverBase32();
            }
        }

        private static readonly string DriverBase32Path = Path.Combine(AssemblyHelper.GetAssemblyDirectory(typeof(Configuration)), "DriverHost32", "DriverBase.dll");
        private static SafeLibraryHandle _driverBase32;

        private static void PreLoadDriverBase32()
        {
            // A zero handle means LoadLibrary failed. The error thrown here leaves the static
            // constructor as a TypeInitializationException, so every later use of Configuration
            // fails too.
            IntPtr driverBase32 = NativeMethods.LoadLibrary(DriverBase32Path);
            if (driverBase32 == IntPtr.Zero)
            {
                MarshalEx.ThrowExceptionForLastWin32Error();
            }
            _driverBase32 = new SafeLibraryHandle(driverBase32);
        }

        /// <summary>
        /// Creates the single concrete type in the wrapper assembly that implements TWrapper,
        /// passing context to its constructor. Single throws if there are no such types or several.
        /// </summary>
        private static TWrapper LoadWrapper<TWrapper>(object context, string wrapperPath)
            where TWrapper : class
        {
            Assembly assembly = Assembly.LoadFrom(wrapperPath);

            return (TWrapper)Activator.CreateInstance(assembly
                .GetTypes()
                .Where(t => !t.IsAbstract && t.GetInterfaces().Contains(typeof(TWrapper)))
                .Single(), context);
        }

        /// <summary>
        /// Returns false for an image marked 32-bit unmanaged, or for one that is not IL-only and
        /// has exports. A mixed image without exports counts as pure.
        /// </summary>
        private static bool IsPureAssembly(string assemblyPath)
        {
            var analyzer = new PEImageAnalyzer(assemblyPath);
            if (analyzer.PEKinds.HasFlag(PortableExecutableKinds.Unmanaged32Bit))
            {
                return false;
            }
            if (!analyzer.PEKinds.HasFlag(PortableExecutableKinds.ILOnly) && analyzer.Exports.Any())
            {
                return false;
            }
            return true;
        }

        private static void EnsurePureAssemblySupported(Version apiVersion)
        {
            if (!DoesApiSupportClrDrivers(apiVersion))
            {
                throw new NotSupportedException("CLR-based drivers aren't supported by current execution environment.");
            }
        }

        /// <summary>
        /// The API check runs before any assembly is loaded, so an API version below 1.5 throws
        /// NotSupportedException for a pure driver. The monitor loader below follows the same rule.
        /// </summary>
        public static IDriverWrapper LoadDriverWrapper(IDriverWrapperContext context, string driverPath)
        {
            if (IsPureAssembly(driverPath))
            {
                EnsurePureAssemblySupported(context.ApiVersion);
                return LoadWrapper<IDriverWrapper>(context, DriverClrWrapperPath);
            }
            else
            {
                return LoadWrapper<IDriverWrapper>(context, DriverWrapperPath);
            }
        }

        public static IMonitorWrapper LoadMonitorWrapper(IMonitorWrapperContext context, string monitorPath)
        {
            if (IsPureAssembly(monitorPath))
            {
                EnsurePureAssemblySupported(context.ApiVersion);
                return LoadWrapper<IMonitorWrapper>(context, DriverClrWrapperPath);
            }
            else
            {
                return LoadWrapper<IMonitorWrapper>(context, DriverWrapperPath);
            }
        }

        /// <summary>
        /// Returns the highest version supported by both sides, or null if none is shared. For
        /// example, with 1.3, 1.5 and 2.0 offered, the result is 1.5.
        /// </summary>
        public static Version FindSuitableDriverApiVersion(IEnumerable<Version> versions)
        {
            var suitableVersions = ApiVersions.Intersect(versions);
            if (!suitableVersions.Any())
            {
                return null;
            }
            return suitableVersions.Max();
        }

        public static IEnumerable<Version> StringToDriverApiVersions(string value)
        {
            // Semicolons, commas and spaces all separate entries, so "1.4, 1.5" gives two
            // versions. An entry without a minor part, such as "1", makes Version.Parse throw.
            return value.Split(";, ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Select(i => Version.Parse(i)).ToImmutableArray();
        }

        /// <summary>
        /// Entries are joined with ';' only, which StringToDriverApiVersions reads back. An empty
        /// sequence gives an empty string.
        /// </summary>
        public static string StringFromDriverApiVersions(IEnumerable<Version> versions)
        {
            var builder = new StringBuilder();
            foreach (Version apiVersion in versions)
            {
                if (builder.Length != 0)
                {
                    builder.Append(';');
                }
                builder.Append(apiVersion.ToString());
            }
            return builder.ToString();
        }

        public static bool DoesApiSupportExecuteOperation(Version apiVersion)
        {
            return (apiVersion >= new Version(1, 5));
        }

        private static bool DoesApiSupportClrDrivers(Version apiVersion)
        {
            return (apiVersion >= new Version(1, 5));
        }
    }

    /// <summary>
    ///   Provides a mean to report operation progress to the client who has initiated the operation.
    /// </summary>
    public abstract class OperationContext : IDisposable
    {
        public abstract void NotifyProgressChanged(string report);

        [ThreadStatic]
        private static OperationContext _current;

        /// <summary>
        /// Each thread sees the context constructed last on it. Dispose clears the slot without
        /// checking which instance holds it.
        /// </summary>
        protected OperationContext()
        {
            _current = this;
        }

        public void Dispose()
        {
            _current = null;
        }

        public static OperationContext Current { get { return _current; } }
    }

    /// <summary>
    ///   Provides data for operation progress notifications.
    /// </summary>
    public sealed class OperationProgressEventArgs : EventArgs
    {
        public string XmlReport { get; set; }
    }
}
