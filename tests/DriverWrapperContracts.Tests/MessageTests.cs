/*
 * Checks how message types write their log headers and that they survive DataContractSerializer.
 * The serializer is built for the base type (OperationRequest, OperationResponse or
 * NotifyEventRequest) while a derived instance is written, so each check expects the derived type
 * and its fields to come back.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using DriverWrapperContracts;
using Print3d;
using Xunit;

namespace DriverWrapperContracts.Tests
{
    public class MessageTests
    {
        [Fact]
        public void ToLogHeaderListsMarkedProperties()
        {
            // The header is the type name followed by marked properties as Name: "value" in
            // parentheses. The unmarked InformationOutputDirectory is left out, and a type with no
            // marked properties gets no parentheses. Forty x's are cut to 32, and a null value
            // prints as null without quotes.
            Assert.Equal("PrintRequest(UploadId: \"abc\")", new PrintRequest { UploadId = "abc", InformationOutputDirectory = "info" }.ToLogHeader());
            Assert.Equal("AttachToDeviceRequest", new AttachToDeviceRequest().ToLogHeader());
            Assert.Equal("DeleteUploadRequest(UploadId: \"" + new string('x', 32) + "\")", new DeleteUploadRequest { UploadId = new string('x', 40) }.ToLogHeader());
            Assert.Equal("ControlResourceRequest(ResourceName: \"lamp\", Action: null)", new ControlResourceRequest { ResourceName = "lamp" }.ToLogHeader());
        }

        [Fact]
        public void MessagesRoundTripAsDataContracts()
        {
            var driverId = Guid.NewGuid();
            // Assert.IsType fails unless the object read back is exactly the derived type, not
            // merely the base.
            var request = Assert.IsType<GetExtensionManifestRequest>(RoundTrip<OperationRequest>(new GetExtensionManifestRequest
            {
                OperationId = 7,
                TargetDriverId = driverId,
                TargetDriverVersion = "2.1",
                Processors = new[] { new ProcessorInformation() },
            }));
            Assert.Equal(7, request.OperationId);
            // WaitForCompletion is never set on the request, yet true is expected after the round
            // trip.
            Assert.True(request.WaitForCompletion);
            Assert.Equal(driverId, request.TargetDriverId);
            Assert.Equal("2.1", request.TargetDriverVersion);
            Assert.Single(request.Processors);

            var response = Assert.IsType<ControlResourceResponse>(RoundTrip<OperationResponse>(new ControlResourceResponse
            {
                Status = OperationStatus.Failed,
                FailureReason = "jammed",
                OutputProperties = new[] { new Property { Name = "temperature", Value = 210 } },
            }));
            Assert.Equal(OperationStatus.Failed, response.Status);
            Assert.Equal("jammed", response.FailureReason);
            Assert.Equal("temperature", response.OutputProperties[0].Name);
            // The value 210 is expected to come back equal to the int 210.
            Assert.Equal(210, response.OutputProperties[0].Value);

            var notification = Assert.IsType<NotifyCustomEventRequest>(RoundTrip<NotifyEventRequest>(new NotifyCustomEventRequest
            {
                EventId = "door-open",
                InputData = new byte[] { 1, 2 },
                ErrorPolicy = NotifyEventErrorPolicy.Ignore,
            }));
            Assert.Equal("door-open", notification.EventId);
            Assert.Equal(new byte[] { 1, 2 }, notification.InputData);
            Assert.Equal(NotifyEventErrorPolicy.Ignore, notification.ErrorPolicy);
        }

        /// <summary>
        /// The stream is rewound to position 0 between writing and reading. Without that,
        /// ReadObject would start at the end of the written data.
        /// </summary>
        private static T RoundTrip<T>(T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
