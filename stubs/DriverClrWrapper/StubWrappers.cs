// Stand-in for the product's wrapper assemblies DriverClrWrapper.dll and DriverWrapper.dll, which can't
// be had; both projects compile this file. The real wrappers drive devices: these keep their context
// and answer every operation as not supported.
using DriverWrapperContracts;
using Print3d;

namespace DriverWrappers
{
    /// <summary>
    ///   Stand-in wrapper over a driver.
    /// </summary>
    public sealed class StubDriverWrapper : IDriverWrapper
    {
        public StubDriverWrapper(IDriverWrapperContext context)
        {
            Context = context;
        }

        public IDriverWrapperContext Context { get; }

        public ProcessorInformation[] Processors { get; } = new ProcessorInformation[0];

        public OperationResponse ExecuteOperation(OperationRequest request)
        {
            return new OperationResponse { Status = OperationStatus.NotSupported };
        }

        public void AbortOperationAsync(int operationId)
        {
        }

        public void PauseOperationAsync(int operationId)
        {
        }

        public void ResumeOperationAsync(int operationId)
        {
        }

        public void NotifyDelegatedOperationProgressChanged(int operationId, string report)
        {
        }
    }

    /// <summary>
    ///   Stand-in wrapper over a monitor.
    /// </summary>
    public sealed class StubMonitorWrapper : IMonitorWrapper
    {
        public StubMonitorWrapper(IMonitorWrapperContext context)
        {
            Context = context;
        }

        public IMonitorWrapperContext Context { get; }

        public OperationResponse ExecuteOperation(OperationRequest request)
        {
            return new OperationResponse { Status = OperationStatus.NotSupported };
        }
    }
}
