using System;

namespace Sollenix.Service.Filtering
{
    /// <summary>
    /// Delivers service-side exceptions to the UI.
    /// </summary>
    public interface IErrorHandlerService
    {
        /// <summary>
        /// Publish error to UI
        /// </summary>
        void PublishErrorToUi(Exception exception);
    }
}
