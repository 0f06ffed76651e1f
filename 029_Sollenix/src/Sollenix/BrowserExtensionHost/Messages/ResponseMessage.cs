/*
 * A reply sent back to the extension, tied to its request through RequestId and carrying a result,
 * an optional application-state snapshot and free-form parameters. Responses start as ok. A
 * factory builds application-state responses that answer no incoming request.
 */
namespace Sollenix.BrowserExtensionHost.Messages
{
	using Newtonsoft.Json;
	using Newtonsoft.Json.Converters;
	using System;
	
	using Sollenix.BrowserExtensionHost.AssistantApi;
	using App.Text;

	public class ResponseMessage : BasicMessage
	{
		#region Constants

		private const string appStateResponseMessageIdFormat = "CYVINIX_APP_STATE_RESPONSE_MESSAGE_{0}";

		private const string respPostfix = "{0}_resp";

		#endregion

		#region Fields

		private string requestId;

		private CommandResult commandResult;

		private ApplicationStateDto applicationState;

		private object parameters;

		#endregion

		#region Constructors

		public ResponseMessage(string requestMessageId)
		{
			// The response id is derived from the request id through a format string, so each
			// request id maps to one predictable response id. The result stays ok until a handler
			// changes it.
			this.Id = string.Format(StringTable.GetString79(), requestMessageId);
			this.RequestId = requestMessageId;
			this.CommandResult = CommandResult.ok;
		}

		#endregion

		#region Methods

		public static ResponseMessage CreateAppStateResponseMessage()
		{
			// A new Guid, formatted and then wrapped by a second format string, becomes the
			// request id; the constructor then derives the response id from it, so each call
			// yields distinct ids.
			var requestMessageId = Guid.NewGuid().ToString(StringTable.GetString80());
			var respMessageIdStr = string.Format(StringTable.GetString81(), requestMessageId);
			return new ResponseMessage(respMessageIdStr);
		}

		#endregion

		#region Properties

		[JsonProperty("requestId")]
		public string RequestId
		{
			get { return this.requestId; }
			private set { this.requestId = value; }
		}

		[JsonProperty("result")]
		[JsonConverter(typeof(StringEnumConverter))]
		public CommandResult CommandResult
		{
			get { return this.commandResult; }
			set { this.commandResult = value; }
		}

		[JsonProperty("appState")]
		public ApplicationStateDto ApplicationStateDto
		{
			get { return this.applicationState; }
			set { this.applicationState = value; }
		}

		[JsonProperty("parameters")]
		public object Parameters
		{
			get { return this.parameters; }
			set { this.parameters = value; }
		}

		#endregion
	}
}
