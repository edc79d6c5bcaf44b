/*
 * Reads a driver file path and the driver's API versions as text, picks a version that both the
 * driver and this host list, and loads the wrapper for that driver. It reports the chosen version
 * and the wrapper's type and assembly. ExampleContext gives the wrapper the chosen version and
 * fresh device ids. Its queries return null, and each of its notifications prints a line.
 */
using System;
using DriverWrapperContracts;
using Print3d;

namespace DriverWrapperContracts.Example
{
    /// <summary>
    ///   Picks the API version that a driver shares with this host and loads the wrapper for the driver file.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Returns 2 on a wrong argument count, 1 when no version is shared and 0 after loading.
        /// Exceptions from parsing or loading are not caught, so they end the process.
        /// </summary>
        private static int Main(string[] args)
        {
            // The version list usually needs quotes, since text like "1.4, 1.5" holds a space and
            // would otherwise split into two arguments.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: dotnet run --project example -- <driver file> \"<the driver's API versions>\"");
                return 2;
            }
            // The tests expect text such as "1.4;1.x" to throw FormatException here.
            Version apiVersion = Configuration.FindSuitableDriverApiVersion(Configuration.StringToDriverApiVersions(args[1]));
            if (apiVersion == null)
            {
                // The tests show how the list is written: versions 1.4 and 1.5 come out as
                // "1.4;1.5".
                Console.Error.WriteLine("The driver shares no API version with this host, which speaks " + Configuration.StringFromDriverApiVersions(Configuration.ApiVersions) + ".");
                return 1;
            }
            // The tests expect NotSupportedException here for a managed driver at 1.4, and
            // BadImageFormatException for a file that is not a PE image.
            IDriverWrapper wrapper = Configuration.LoadDriverWrapper(new ExampleContext(apiVersion), args[0]);
            Console.WriteLine("API version: " + apiVersion);
            Console.WriteLine("Wrapper: " + wrapper.GetType().FullName + " from " + wrapper.GetType().Assembly.GetName().Name + ".dll");
            return 0;
        }
    }

    /// <summary>
    ///   The context that the example hands to the wrapper: a device that only prints what it is told.
    /// </summary>
    internal sealed class ExampleContext : IDriverWrapperContext
    {
        public ExampleContext(Version apiVersion)
        {
            ApiVersion = apiVersion;
        }

        public Version ApiVersion { get; }

        /// <summary>
        /// Each instance draws new ids, so every run reports a different device.
        /// </summary>
        public Guid DeviceId { get; } = Guid.NewGuid();

        public Guid DeviceModelId { get; } = Guid.NewGuid();

        public LogBase Log
        {
            get { return null; }
        }

        public PrintRequest TryGetPrintRequest(string uploadId)
        {
            return null;
        }

        public NotifyEventResponse NotifyEvent(NotifyEventRequest request)
        {
            return null;
        }

        public void NotifyPropertiesChanged(Property[] properties)
        {
            // A null array throws NullReferenceException at Length.
            Console.WriteLine("Properties changed: " + properties.Length);
        }

        public void NotifyProcessorsReleased(int operationId, Guid[] processorIds)
        {
            Console.WriteLine("Processors released by operation " + operationId + ": " + processorIds.Length);
        }

        public void NotifyPrintDetailsStateChanged(int operationId, PrintDetailsState state)
        {
            Console.WriteLine("Print details of operation " + operationId + " changed, complete: " + state.Complete);
        }
    }
}
