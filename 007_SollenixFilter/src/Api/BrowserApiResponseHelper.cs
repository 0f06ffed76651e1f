using System;
using Newtonsoft.Json;

namespace Sollenix.Filter.Api
{
    /// <summary>
    /// Responses helper class
    /// </summary>
    public static class BrowserApiResponseHelper
    {
        /// <summary>
        /// Creates data response
        /// </summary>
        /// <param name="apiMessage">API message</param>
        /// <param name="data">Response data</param>
        /// <returns>Response message with data</returns>
        public static BrowserApiMessage CreateResponse(BrowserApiMessage apiMessage, string data = null)
        {
            BrowserApiMessage response = new BrowserApiMessage()
            {
                Type = apiMessage.Type
            };

            // Copying the request's type and action id lets the extension match this reply to its
            // request. Payload is indexed without a check, so a request missing either key may
            // throw or copy a null, depending on the payload's type.
            response.Payload["type"] = apiMessage.Payload["type"];
            response.Payload["actionId"] = apiMessage.Payload["actionId"];

            // A null or empty string adds no data key, so the reply carries only type and action
            // id.
            if (!string.IsNullOrEmpty(data))
            {
                response.Payload["data"] = data;
            }

            return response;
        }

        /// <summary>
        /// Creates error response
        /// </summary>
        /// <param name="apiMessage">API message</param>
        /// <param name="error">Error message</param>
        public static BrowserApiMessage CreateErrorResponse(BrowserApiMessage apiMessage, string error)
        {
            // Built with no data, so an error reply never carries a data key.
            BrowserApiMessage response = CreateResponse(apiMessage);

            response.Payload["error"] = error;

            return response;
        }
    }
}
