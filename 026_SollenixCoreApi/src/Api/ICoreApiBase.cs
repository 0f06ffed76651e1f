/*
 * Defines two TinyMessenger message types, one for changed local API host addresses and one for a
 * restarting proxy server. Each exposes its sender through a read-only property backed by a
 * readonly field.
 */
namespace Sollenix.CoreApi.Api
{
// ReSharper disable UnusedParameter.Global

    using SolleNix.Utils.Base;

    using Sollenix.CoreApi.Driver.Configuration;
    using Sollenix.Core;
    using Sollenix.Core.Api.Driver;

    using TinyMessenger;

    public class LocalApiHostAddressesChangedMessage : ITinyMessage
    {
        private readonly object sender;

        public object Sender
        {
            get
            {
                return this.sender;
            }
        }
    }

    public class ProxyServerRestartingMessage : ITinyMessage
    {
        private readonly object sender;

        public object Sender
        {
            get
            {
                return this.sender;
            }
        }
    }
// ReSharper restore UnusedParameter.Global
}
