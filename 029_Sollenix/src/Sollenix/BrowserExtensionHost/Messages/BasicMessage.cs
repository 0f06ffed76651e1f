/*
 * Base for the JSON messages exchanged with the extension, carrying an id, a creation timestamp
 * and a string payload, and printing itself as indented JSON.
 */
namespace Sollenix.BrowserExtensionHost.Messages
{
	using Newtonsoft.Json;
	using System;
	using SolleNix.Utils.Base.DateTimeProviders;
	using SolleNix.Utils.Json;
	using App.Text;

	public abstract class BasicMessage
	{
		#region Fields

		private string id;

		private DateTime timestamp;

		private string data;

		#endregion

		#region Constructors

		protected BasicMessage()
		{
			// The timestamp is fixed at construction. Json.NET can still use the private setter
			// because of the JsonProperty attribute, so a deserialized message carries the
			// sender's time.
			this.Timestamp = DateTimeUtils.Now;
		}

		#endregion

		#region Properties

		[JsonProperty("id")]
		public string Id
		{
			get { return this.id; }
			set { this.id = value; }
		}

		[JsonProperty("timestamp")]
		public DateTime Timestamp
		{
			get { return this.timestamp; }
			private set { this.timestamp = value; }
		}

		[JsonProperty("data")]
		public string Data
		{
			get { return this.data; }
			set { this.data = value; }
		}

		#endregion

		#region Methods

		public override string ToString()
		{
			var prettyJson = JsonUtilsExt.Serialize(this, Formatting.Indented);

			return string.Format(StringTable.GetString27(), Environment.NewLine, prettyJson);
		}

		#endregion
	}
}
