using System;

namespace DriverWrapperContracts
{
    /// <summary>
    ///   Provides event notification.
    /// </summary>
    public interface INotifyEvent
    {
        /// <summary>
        /// Notifies device.
        /// </summary>
        /// <param name="request">Notification details.</param>
        /// <returns>Response or <c>null</c> if notification type is asynchronous.</returns>
        /// <exception cref="InvalidOperationException"><paramref name="request" /> is incorrect.</exception>
        NotifyEventResponse NotifyEvent(NotifyEventRequest request);
    }
}
