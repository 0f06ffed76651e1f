namespace Sollenix.UI.Service
{
    /// <summary>
    /// Receives the errors the service sends to the UI (the service's ErrorHandlerService publishes them).
    /// </summary>
    public interface IErrorHandlerService
    {
    }
}
