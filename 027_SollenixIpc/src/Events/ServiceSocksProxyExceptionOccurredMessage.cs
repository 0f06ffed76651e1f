using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events
{
    /// <summary>
    /// Performs when SOCKS error occured
    /// </summary>
    [DataContract]
    public class ServiceSocksProxyExceptionOccurredMessage : ServiceToUIMessage
    {
    }
}
