/*
 * A request from the extension: a command type, written as the enum's name by StringEnumConverter,
 * plus a string-to-string parameter map that stays null when the JSON has no parameters entry.
 */
namespace Sollenix.BrowserExtensionHost.Messages
{
	using Newtonsoft.Json;
	using Newtonsoft.Json.Converters;
	using System.Collections.Generic;
	using Helpers;

	public class RequestMessage : BasicMessage
	{
		#region Fields
		private CommandType commandType;

		private Dictionary<string, string> parameters;
		#endregion

		#region Properties

		[JsonProperty("type")]
		[JsonConverter(typeof(StringEnumConverter))]
		public CommandType CommandType
		{
			get { return this.commandType; }
			set { this.commandType = value; }
		}

		[JsonProperty("parameters")]
		public Dictionary<string, string> Parameters
		{
			get
			{
				return this.parameters;
			}

			set
			{
				this.parameters = value;
			}
		}

		#endregion
	}
}
