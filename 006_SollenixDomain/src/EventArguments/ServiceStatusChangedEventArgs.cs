using System;
using System.Runtime.Serialization;

namespace Sollenix.Domain.EventArguments
{
	/// <summary>
	/// Event arguments for the <see cref="IService.ServiceStatusChanged" /> event.
	/// </summary>
	[DataContract]
    public class ServiceStatusChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Service status.
		/// </summary>
		[DataMember]
		private readonly ServiceStatus _serviceStatus;

		/// <summary>
		/// Service's exception ot null.
		/// </summary>
		[DataMember]
        private readonly Exception _serviceException;

		/// <summary>
        /// Initializes a new instance of the <see cref="ServiceStatusChangedEventArgs"/> class.
		/// </summary>
		/// <param name="serviceStatus">The service status.</param>
		/// <param name="serviceException">The service's exception.</param>
		public ServiceStatusChangedEventArgs(ServiceStatus serviceStatus, Exception serviceException)
		{
            // Stored with no check that the status and exception agree; a null exception is the
            // normal case.
            _serviceStatus = serviceStatus;
            _serviceException = serviceException;
		}

		/// <summary>
		/// Gets the new service status.
		/// </summary>
		/// <value>The new service status.</value>
		public ServiceStatus NewServiceStatus
		{
			get { return _serviceStatus; }
		}

		/// <summary>
		/// Gets Exception, thrown if Filters service unexpectedly was stopped.
		/// </summary>
		/// <value>The Filters service exception or null.</value>
		public Exception ServiceException
		{
            // Like the request exception, this must serialize across the boundary or the status
            // change cannot reach clients.
            get { return _serviceException; }
		}
	}
}
