/*
 * Pins down the choice of API version, the text form of version lists, the version that allows
 * ExecuteOperation, and the wrapper assembly that the loaders pick for each kind of image. The
 * test assembly itself serves as a managed driver. Native drivers come from a directory named in
 * assembly metadata, and a temporary text file serves as a non-image. TestContext implements both
 * context interfaces with inert members, so one instance can go to either loader and be checked as
 * handed through.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DriverWrapperContracts;
using Print3d;
using Xunit;

namespace DriverWrapperContracts.Tests
{
    public class ConfigurationTests
    {
        private static readonly string ManagedDriver = typeof(ConfigurationTests).Assembly.Location;

        [Fact]
        public void FindSuitableDriverApiVersionPicksHighestSharedVersion()
        {
            // The driver offers 1.3 and 1.4 and gets 1.4, or offers 1.4 and 1.5 and gets 1.5. A
            // driver offering only 1.3 gets null, so the host must list 1.4 and 1.5 but not 1.3.
            Assert.Equal(new Version(1, 4), Configuration.FindSuitableDriverApiVersion(new[] { new Version(1, 3), new Version(1, 4) }));
            Assert.Equal(new Version(1, 5), Configuration.FindSuitableDriverApiVersion(new[] { new Version(1, 4), new Version(1, 5) }));
            Assert.Null(Configuration.FindSuitableDriverApiVersion(new[] { new Version(1, 3) }));
        }

        [Fact]
        public void ApiVersionsTravelAsText()
        {
            // The input is separated by a comma and a space, while the output is joined by ";"
            // with no spaces, so the text is not expected to come back unchanged.
            var versions = Configuration.StringToDriverApiVersions("1.4, 1.5");
            Assert.Equal(new[] { new Version(1, 4), new Version(1, 5) }, versions);
            Assert.Equal("1.4;1.5", Configuration.StringFromDriverApiVersions(versions));
            Assert.Throws<FormatException>(() => Configuration.StringToDriverApiVersions("1.4;1.x"));
        }

        [Fact]
        public void ExecuteOperationNeedsApi15()
        {
            // The boundary falls between 1.4 (not supported) and 1.5 (supported).
            Assert.False(Configuration.DoesApiSupportExecuteOperation(new Version(1, 4)));
            Assert.True(Configuration.DoesApiSupportExecuteOperation(new Version(1, 5)));
        }

        [Fact]
        public void LoadDriverWrapperPicksWrapperByDriverImage()
        {
            var context = new TestContext(new Version(1, 5));
            // A managed image at 1.5 gets DriverClrWrapper holding this very context, while the
            // same image at 1.4 must throw NotSupportedException.
            IDriverWrapper wrapper = Configuration.LoadDriverWrapper(context, ManagedDriver);
            Assert.Equal("DriverClrWrapper", WrapperAssembly(wrapper));
            Assert.Same(context, WrapperContext(wrapper));
            Assert.Throws<NotSupportedException>(() => Configuration.LoadDriverWrapper(new TestContext(new Version(1, 4)), ManagedDriver));

            // Both native files, the one under amd64 and the one beside it, are expected to get
            // DriverWrapper.
            Assert.Equal("DriverWrapper", WrapperAssembly(Configuration.LoadDriverWrapper(context, NativeDriver("amd64/covrun64.dll"))));
            Assert.Equal("DriverWrapper", WrapperAssembly(Configuration.LoadDriverWrapper(context, NativeDriver("covrun32.dll"))));

            string notAnImage = Path.GetTempFileName();
            File.WriteAllText(notAnImage, "not a PE image");
            Assert.Throws<BadImageFormatException>(() => Configuration.LoadDriverWrapper(context, notAnImage));
            File.Delete(notAnImage);
        }

        [Fact]
        public void LoadMonitorWrapperLoadsClrWrapperForManagedMonitor()
        {
            var context = new TestContext(new Version(1, 5));
            IMonitorWrapper wrapper = Configuration.LoadMonitorWrapper(context, ManagedDriver);
            Assert.Equal("DriverClrWrapper", WrapperAssembly(wrapper));
            Assert.Same(context, WrapperContext(wrapper));
        }

        private static string NativeDriver(string name)
        {
            // Single throws if the test assembly carries no CodeCoverageDirectory metadata, or
            // carries it more than once.
            return Path.Combine(typeof(ConfigurationTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "CodeCoverageDirectory").Value, name);
        }

        private static string WrapperAssembly(object wrapper)
        {
            return wrapper.GetType().Assembly.GetName().Name;
        }

        private static object WrapperContext(object wrapper)
        {
            // Reads the public Context property by reflection, so one helper serves both wrapper
            // kinds. If that property is absent, GetProperty gives null and GetValue throws.
            return wrapper.GetType().GetProperty("Context").GetValue(wrapper);
        }

        /// <summary>
        /// Carries both overloads of NotifyPrintDetailsStateChanged, one keyed by operation id and
        /// one by upload id.
        /// </summary>
        private sealed class TestContext : IDriverWrapperContext, IMonitorWrapperContext
        {
            public TestContext(Version apiVersion)
            {
                ApiVersion = apiVersion;
            }

            public Version ApiVersion { get; }
            public Guid DeviceId => Guid.Empty;
            public Guid DeviceModelId => Guid.Empty;
            public LogBase Log => null;
            public PrintRequest TryGetPrintRequest(string uploadId) => null;
            public NotifyEventResponse NotifyEvent(NotifyEventRequest request) => null;
            public void NotifyPropertiesChanged(Property[] properties) { }
            public void NotifyProcessorsReleased(int operationId, Guid[] processorIds) { }
            public void NotifyPrintDetailsStateChanged(int operationId, PrintDetailsState state) { }
            public void NotifyDeviceStateChanged(string xmlReport) { }
            public void NotifyPrintDetailsStateChanged(string uploadId, PrintDetailsState state) { }
        }
    }
}
