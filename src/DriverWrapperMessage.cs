using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using Nordeno.Security;
using Nordeno.Text;
using Print3d;

namespace DriverWrapperContracts
{
    /// <summary>
    ///   Encapsulates request for control resource on providers side.
    /// </summary>
    [DataContract]
    public sealed class ControlResourceRequest : OperationRequest
    {
        /// <summary>
        ///   Specifies resource to be acted upon by control handler.
        /// </summary>
        [WriteToLog]
        [DataMember(EmitDefaultValue = false)]
        public string ResourceName { get; set; }

        /// <summary>
        ///   Specifies action to be acted upon by control handler.
        /// </summary>
        [WriteToLog]
        [DataMember(EmitDefaultValue = false)]
        public string Action { get; set; }

        /// <summary>
        ///   Specifies input parameters to the driver for acting on the control handler.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public KeyValuePair<string, string>[] InputParameters { get; set; }

        /// <summary>
        ///   Specifies input items to the driver for acting on the control handler.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public KeyValuePair<string, string>[] InputItems { get; set; }

        /// <summary>
        /// Specifies output directory to store any attachments requested by control operation.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string OutputDirectory { get; set; }

        /// <summary>
        ///   Indicates whether progress notifications should be disabled.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool ProgressDisabled { get; set; }
    }

    /// <summary>
    ///   Encapsulates response from providers for control resource request.
    /// </summary>
    [DataContract]
    public sealed class ControlResourceResponse : OperationResponse
    {
        /// <summary>
        ///   Specifies output properties as a result of acting on control handler.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Property[] OutputProperties { get; set; }
    }

    /// <summary>
    ///   Encapsulates request for attaching a provider to a device.
    /// </summary>
    [DataContract]
    public sealed class AttachToDeviceRequest : OperationRequest { }

    /// <summary>
    ///   Encapsulates request for deleting cached upload.
    /// </summary>
    [DataContract]
    public sealed class DeleteUploadRequest : OperationRequest
    {
        /// <summary>
        ///   Specifies ID of upload to delete.
        /// </summary>
        [WriteToLog]
        [DataMember(IsRequired = true)]
        public string UploadId { get; set; }
    }

    /// <summary>
    ///   Encapsulates request for executing a user-defined operation.
    /// </summary>
    [DataContract]
    public sealed class CustomEventRequest : OperationRequest
    {
        /// <summary>
        ///   Specifies event type.
        /// </summary>
        [WriteToLog]
        [DataMember(EmitDefaultValue = false)]
        public string EventId { get; set; }

        /// <summary>
        ///   Specifies input data, the expected structure is defined by driver.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public byte[] InputData { get; set; }
    }

    /// <summary>
    ///   Encapsulates response for user-defined operation.
    /// </summary>
    [DataContract]
    public sealed class CustomEventResponse : OperationResponse
    {
        /// <summary>
        ///   Specifies output data, the expected structure is defined by driver.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public byte[] OutputData { get; set; }
    }

    /// <summary>
    ///   Encapsulates request for detaching a provider from a device.
    /// </summary>
    [DataContract]
    public sealed class DetachFromDeviceRequest : OperationRequest { }

    /// <summary>
    ///   Encapsulates request for adding a device to system.
    /// </summary>
    [DataContract]
    public sealed class DeviceAddedRequest : OperationRequest { }

    /// <summary>
    ///   Encapsulates request for removing a device from system.
    /// </summary>
    [DataContract]
    public sealed class DeviceRemovalRequest : OperationRequest { }

    /// <summary>
    ///   Encapsulates request for getting extension manifest for composite driver.
    /// </summary>
    [DataContract]
    public sealed class GetExtensionManifestRequest : OperationRequest
    {
        /// <summary>
        ///   Specifies driver ID for which to return extension manifest.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid TargetDriverId { get; set; }

        /// <summary>
        ///   Specifies driver version for which to return extension manifest.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string TargetDriverVersion { get; set; }

        /// <summary>
        ///   Specifies processors the driver composition will have by default (as declared in provisioning).
        /// </summary>
        [DataMember(IsRequired=true)]
        public ProcessorInformation[] Processors { get; set; }
    }

    /// <summary>
    ///   Encapsulates response for extension manifest request.
    /// </summary>
    [DataContract]
    public sealed class GetExtensionManifestResponse : OperationResponse
    {
        /// <summary>
        ///   Specifies processors to add to the driver composition (if not specified they will remain unchanged).
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ProcessorInformation[] AddedProcessors { get; set; }

        /// <summary>
        ///   Specifies processors to remove from the driver composition (if not specified they will remain unchanged).
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Guid[] RemovedProcessorIds { get; set; }

        /// <summary>
        ///   Specifies that the wrapper can control resources.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool CanControlResource { get; set; }

        /// <summary>
        ///   Specifies that the wrapper can process requests.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool CanProcessRequest { get; set; }
    }

    /// <summary>
    ///   Encapsulates request for loading a driver or a monitor.
    /// </summary>
    [DataContract]
    public sealed class LoadRequest : OperationRequest
    {
        /// <summary>
        ///   Specifies monitor file path to load.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string MonitorPath { get; set; }

        /// <summary>
        ///   Specifies driver file path to load.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string DriverPath { get; set; }
    }

    /// <summary>
    ///   Encapsulates custom event notification (post).
    /// </summary>
    [DataContract]
    public sealed class NotifyCustomEventRequest : NotifyEventRequest
    {
        /// <summary>
        ///   Specifies event type.
        /// </summary>
        [InsecureString]
        [DataMember(EmitDefaultValue = false)]
        public string EventId { get; set; }

        /// <summary>
        ///   Specifies input data, the expected structure is defined by recipient.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public byte[] InputData { get; set; }
    }

    /// <summary>
    ///   Encapsulates custom event response.
    /// </summary>
    [DataContract]
    public sealed class NotifyCustomEventResponse : NotifyEventResponse
    {
        /// <summary>
        ///   Specifies output data, the expected structure is defined by receiver.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public byte[] OutputData { get; set; }
    }

    /// <summary>
    ///   Encapsulates driver wrapper request.
    /// </summary>
    [DataContract]
    [KnownType(typeof(AttachToDeviceRequest))]
    [KnownType(typeof(ControlResourceRequest))]
    [KnownType(typeof(DeleteUploadRequest))]
    [KnownType(typeof(DetachFromDeviceRequest))]
    [KnownType(typeof(DeviceAddedRequest))]
    [KnownType(typeof(DeviceRemovalRequest))]
    [KnownType(typeof(GetExtensionManifestRequest))]
    [KnownType(typeof(GetPrintAttachmentsRequest))]
    [KnownType(typeof(GetPrintInformationRequest))]
    [KnownType(typeof(LoadRequest))]
    [KnownType(typeof(CustomEventRequest))]
    [KnownType(typeof(PrintRequest))]
    [KnownType(typeof(ProcessRequest))]
    [KnownType(typeof(ProcessRequestRequest))]
    [KnownType(typeof(UnloadRequest))]
    [KnownType(typeof(UploadRequest))]
    public abstract class OperationRequest
    {
        /// <summary>
        ///   Specifies operation ID to abort operation when requested to.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int OperationId { get; set; }

        /// <summary>
        ///   Specifies if wrapper operation should wait for driver operation to complete.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool WaitForCompletion { get; set; }

        /// <summary>
        ///   Specifies if wrapper operation can complete even if driver operation has been partially completed.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool WaitCanPartiallyComplete { get; set; }

        /// <summary>
        /// WaitForCompletion defaults to true. Because of EmitDefaultValue=false, a false value is
        /// left out of the serialized form. The DataContractSerializer does not run constructors,
        /// so a request deserialized without this member reads as false.
        /// </summary>
        protected OperationRequest()
        {
            WaitForCompletion = true;
        }

        /// <summary>
        ///   Provides a potentially shortened summary of the request.
        /// </summary>
        public string ToLogHeader()
        {
            var builder = new StringBuilder();

            builder.Append(this.GetType().Name);

            // Only public instance properties marked [WriteToLog] appear in the log header. Their
            // order follows reflection order, which is not guaranteed.
            var properties = this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.GetCustomAttribute<WriteToLogAttribute>() != null).ToImmutableArray();
            // With no marked properties the header is just the type name, for example
            // "AttachToDeviceRequest".
            if (properties.Any())
            {
                builder.Append('(');

                bool isFirst = true;
                foreach (var property in properties)
                {
                    if (!isFirst)
                    {
                        builder.Append(", ");
                    }
                    builder.Append(property.Name);

                    builder.Append(": ");
                    var value = property.GetValue(this);
                    if (value == null)
                    {
                        builder.Append("null");
                    }
                    else if (value is string text)
                    {
                        // String values are quoted and cut to 32 characters, for example
                        // PrintRequest(UploadId: "abc").
                        builder.Append("\"" + StringHelper.TrimToLength(text, 32) + "\"");
                    }
                    else
                    {
                        // Values that are not strings are formatted with the invariant culture, so
                        // the header does not change with the machine locale.
                        builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
                    }

                    isFirst = false;
                }

                builder.Append(')');
            }

            return builder.ToString();
        }
    }

    /// <summary>
    ///   Encapsulates driver wrapper response.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ControlResourceResponse))]
    [KnownType(typeof(CustomEventResponse))]
    [KnownType(typeof(GetExtensionManifestResponse))]
    [KnownType(typeof(GetPrintAttachmentsResponse))]
    [KnownType(typeof(GetPrintInformationResponse))]
    [KnownType(typeof(ProcessRequestResponse))]
    [KnownType(typeof(ProcessResponse))]
    [KnownType(typeof(UploadResponse))]
    public class OperationResponse
    {
        /// <summary>
        ///   Specifies the default response.
        /// </summary>
        public static OperationResponse Completed { get { return _completed; } }

        /// <summary>
        ///   Specifies operation status.
        /// </summary>
        [DataMember(IsRequired = true)]
        public OperationStatus Status { get; set; }

        /// <summary>
        ///   Specifies reason why the operation failed, relevant only when value of <see cref="Status" /> is <see cref="OperationStatus.Failed" />.
        /// </summary>
        [InsecureString]
        [DataMember(EmitDefaultValue = false)]
        public string FailureReason { get; set; }

        /// <summary>
        ///   Singleton instance of operation response.
        /// </summary>
        private static readonly OperationResponse _completed = new OperationResponse
        {
            Status = OperationStatus.Completed,
        };
    }

    /// <summary>
    ///   Encapsulates request for printing a model.
    /// </summary>
    [DataContract]
    public sealed class PrintRequest : OperationRequest
    {
        /// <summary>
        ///   Specifies ID of upload we are going to print.
        /// </summary>
        [WriteToLog]
        [DataMember(IsRequired = true)]
        public string UploadId { get; set; }

        /// <summary>
        ///   Specifies the directory where information about upload will be written to.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string InformationOutputDirectory { get; set; }

        /// <summary>
        ///   Specifies the directory where attachments of upload will be written to.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string AttachmentsOutputDirectory { get; set; }
    }

    /// <summary>
    ///   Encapsulates request for getting attachments of a print.
    /// </summary>
    [DataContract]
    public sealed class GetPrintAttachmentsRequest : OperationRequest
    {
        /// <summary>
        ///   Specifies ID of upload to get attachments for.
        /// </summary>
        [WriteToLog]
        [DataMember(IsRequired = true)]
        public string UploadId { get; set; }

        /// <summary>
        ///   Specifies the directory where attachments will be written to.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string OutputDirectory { get; set; }
    }

    /// <summary>
    ///   Encapsulates response for getting attachments of a print.
    /// </summary>
    [DataContract]
    public sealed class GetPrintAttachmentsResponse : OperationResponse
    {
        /// <summary>
        ///   Specifies information about the print.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Log { get; set; }
    }

    /// <summary>
    ///   Encapsulates request for getting information about a print.
    /// </summary>
    [DataContract]
    public sealed class GetPrintInformationRequest : OperationRequest
    {
        /// <summary>
        ///   Specifies ID of upload to get information for.
        /// </summary>
        [WriteToLog]
        [DataMember(IsRequired = true)]
        public string UploadId { get; set; }

        /// <summary>
        ///   Specifies the directory where print information will be written to.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string OutputDirectory { get; set; }
    }

    /// <summary>
    ///   Encapsulates response for getting information about a print.
    /// </summary>
    [DataContract]
    public sealed class GetPrintInformationResponse : OperationResponse { }

    /// <summary>
    ///   Encapsulates request for processing a model and possibly printing the model.
    /// </summary>
    [DataContract]
    public sealed class ProcessRequest : OperationRequest
    {
        /// <summary>
        ///   Specifies the directory with files to be processed.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string InputDirectory { get; set; }

        /// <summary>
        ///   Specifies the directory where processed files will be written to.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string OutputDirectory { get; set; }

        /// <summary>
        ///   Specifies IDs of print processors to use on input.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid[] ProcessorIds { get; set; }

        /// <summary>
        ///   Specifies if upload will be scheduled for printing.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool UploadScheduled { get; set; }

        /// <summary>
        ///   Indicates whether progress notifications should be disabled.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool ProgressDisabled { get; set; }
    }

    /// <summary>
    ///   Encapsulates response for printing a model.
    /// </summary>
    [DataContract]
    public sealed class ProcessResponse : OperationResponse
    {
        /// <summary>
        ///   Specifies ID of upload to resume later, if scheduled.
        /// </summary>
        [InsecureString]
        [DataMember(EmitDefaultValue = false)]
        public string UploadId { get; set; }

        /// <summary>
        ///   Specified if upload is no print.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool NoPrint { get; set; }
    }

    /// <summary>
    ///   Encapsulates request for a general-purpose request.
    /// </summary>
    [DataContract]
    public sealed class ProcessRequestRequest : OperationRequest
    {
        /// <summary>
        ///   Specifies request data.
        /// </summary>
        [WriteToLog]
        [DataMember(IsRequired = true)]
        public string Data { get; set; }
    }

    /// <summary>
    ///   Encapsulates response for a general-purpose request.
    /// </summary>
    [DataContract]
    public sealed class ProcessRequestResponse : OperationResponse
    {
        /// <summary>
        ///   Specifies response data.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Data { get; set; }
    }

    /// <summary>
    ///   Encapsulates request for unloading files.
    /// </summary>
    [DataContract]
    public sealed class UnloadRequest : OperationRequest { }

    /// <summary>
    ///   Encapsulates request for upload.
    /// </summary>
    [DataContract]
    public sealed class UploadRequest : OperationRequest
    {
        /// <summary>
        ///   Specifies input directory to upload.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string InputDirectory { get; set; }
    }

    /// <summary>
    ///   Encapsulates response for upload.
    /// </summary>
    [DataContract]
    public sealed class UploadResponse : OperationResponse
    {
        /// <summary>
        ///   Specifies ID of upload.
        /// </summary>
        [InsecureString]
        [DataMember(IsRequired = true)]
        public string UploadId { get; set; }

        /// <summary>
        ///   Specified if upload is no print.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool NoPrint { get; set; }
    }

    /// <summary>
    ///   Encapsulates event notification.
    /// </summary>
    [DataContract]
    [KnownType(typeof(NotifyCustomEventRequest))]
    public abstract class NotifyEventRequest
    {
        /// <summary>
        ///   Specifies if notification should wait for recipient to process the notification.
        /// </summary>
        /// <remarks>
        ///   Specifying <c>false</c> allows operation to complete without being executed on all recipients.
        /// </remarks>
        [DataMember(EmitDefaultValue = false)]
        public bool WaitForCompletion { get; set; }

        /// <summary>
        ///   Specifies if notification should be sent to origin device.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool NotifySelf { get; set; }

        /// <summary>
        ///   Specifies if notification should be sent to all devices (excluding origin unless <see cref="NotifySelf" />).
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool NotifyAll { get; set; }

        /// <summary>
        /// Specifies if the notification is inside a request that is waiting to complete.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsInsideOperation { get; set; }

        /// <summary>
        /// Specifies what to do if delegate target encounters an error.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public NotifyEventErrorPolicy ErrorPolicy { get; set; }
    }

    /// <summary>
    ///   Encapsulates event notification response.
    /// </summary>
    [DataContract]
    [KnownType(typeof(NotifyCustomEventResponse))]
    public abstract class NotifyEventResponse
    {
    }
}
