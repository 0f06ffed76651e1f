using System;

namespace Sollenix.Commons
{
    /// <summary>
    /// The contract-independent side of <see cref="ServiceClient{T}"/>: connecting, closing and the fault event.
    /// </summary>
    public interface IServiceClient
    {
        void Connect(string address);

        void Close();

        event Action<Type> ChannelFault;
    }
}
