/*
 * Builds replies for browser API calls. BrowserApiMessage is the wire shape: a type string plus a
 * string-to-string payload, both serialized with Json.NET under lowercase names. A reply to an
 * incoming message copies its type and its payload's "type" and "actionId" entries, then adds
 * "data" or "error". A reply to a raw parameter dictionary copies only its "type" entry under the
 * fixed message type "action". That reply is serialized to JSON and wrapped in an
 * HttpBlockedResponse.
 */
using System.Collections.Generic;
using Sollenix.Filter.Http;
using Newtonsoft.Json;

namespace Sollenix.Filter.Api
{
    /// <summary>
    /// API message
    /// </summary>
    public class BrowserApiMessage
    {
        public BrowserApiMessage()
        {
            // Payload starts as an empty dictionary so the helpers can assign keys directly
            // without a null check.
            Payload = new Dictionary<string, string>();
        }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "payload")]
        public Dictionary<string, string> Payload { get; set; }
    }

    /// <summary>
    /// Helper for browser API methods
    /// </summary>
    public static class BrowserApiHelper
    {
        /// <summary>
        /// Action message type
        /// </summary>
        private const string PARAM_ACTION = "action";

        /// <summary>
        /// Action ID to identify each message
        /// </summary>
        private const string PARAM_ACTION_ID = "actionId";

        /// <summary>
        /// Error message
        /// </summary>
        private const string PARAM_ERROR = "error";

        /// Data
        private const string PARAM_DATA = "data";

        /// <summary>
        /// Create API message with data
        /// </summary>
        /// <param name="apiMessage"></param>
        /// <param name="data"></param>
        /// <returns>API message</returns>
        public static BrowserApiMessage CreateMessage(BrowserApiMessage apiMessage, 
            string data = null)
        {
            // Api action
            var apiResponse = new BrowserApiMessage
            {
                Type = apiMessage.Type //action
            };

            // The source payload must contain both "type" and "actionId"; the dictionary indexer
            // throws KeyNotFoundException if either is missing.
            apiResponse.Payload["type"] = apiMessage.Payload["type"];
            apiResponse.Payload[PARAM_ACTION_ID] = apiMessage.Payload[PARAM_ACTION_ID];

            // Null or empty data adds no "data" key at all rather than an empty entry.
            if (!string.IsNullOrEmpty(data))
            {
                apiResponse.Payload[PARAM_DATA] = data;
            }

            return apiResponse;
        }

        /// <summary>
        /// Create API error message
        /// </summary>
        /// <param name="apiMessage"></param>
        /// <param name="error"></param>
        /// <returns>API message</returns>
        public static BrowserApiMessage CreateErrorMessage(BrowserApiMessage apiMessage, string error)
        {
            // Error replies carry no data; the "error" key is added after the copied type and
            // action id.
            var apiResponse = CreateMessage(apiMessage);

            apiResponse.Payload[PARAM_ERROR] = error;

            return apiResponse;
        }

        public static HttpBlockedResponse CreateResponse(
            IDictionary<string, string> parameters,
            string data = null)
        {
            BrowserApiMessage apiResponse = CreateMessage(parameters, data);
            var msg = JsonConvert.SerializeObject(apiResponse);

            var response = HttpBlockedResponse.CreateResponse(msg, true);

            return response;
        }

        public static HttpBlockedResponse CreateErrorResponse(
            IDictionary<string, string> parameters,
            string error)
        {
            // Passing null data means the payload ends up holding only "type" and "error".
            BrowserApiMessage apiResponse = CreateMessage(parameters, null);
            apiResponse.Payload[PARAM_ERROR] = error;
            var msg = JsonConvert.SerializeObject(apiResponse);

            var response = HttpBlockedResponse.CreateErrorResponse(msg);

            return response;
        }

        /// <summary>
        /// Create API message with data
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="data"></param>
        /// <returns>API message</returns>
        private static BrowserApiMessage CreateMessage(
            IDictionary<string, string> parameters, string data)
        {
            string actionId;
            // TryGetValue leaves actionId null when "type" is missing, so the reply's payload then
            // carries a null "type" instead of the call failing.
            parameters.TryGetValue("type", out actionId);

            // Api action
            var apiResponse = new BrowserApiMessage
            {
                Type = PARAM_ACTION  //action
            };

            apiResponse.Payload["type"] = actionId;

            if (!string.IsNullOrEmpty(data))
            {
                apiResponse.Payload[PARAM_DATA] = data;
            }

            return apiResponse;
        }
    }
}
