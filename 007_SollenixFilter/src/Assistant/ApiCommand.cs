/*
 * Delegate for API handlers that turn request parameters into a response.
 */
using System.Collections.Generic;
using Sollenix.Filter.Http;

namespace Sollenix.Filter.Assistant
{
    internal delegate HttpBlockedResponse ApiCommand(
        Dictionary<string, string> parameters
    );
}
