using System;
using Sollenix.UI.Support;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// One custom-protocol link kind and the action that takes its link (017 ClientCustomProtocolCommandService),
    /// on the first commit's CustomProtocolHandler: a link is dropped while the licence is blocked, except the
    /// licence link, which is how a key comes in.
    /// </summary>
    internal class StringCustomProtocolCommandHandler : CustomProtocolHandler
    {
        public StringCustomProtocolCommandHandler(string customProtocolKey, Action<string> handler, bool bringMainWindowToTheTop = true)
            : base(customProtocolKey, handler, customProtocolKey != ClientCommonResourcesProvider.SCHEME_LICENSE, bringMainWindowToTheTop)
        {
        }
    }
}
