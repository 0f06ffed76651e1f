namespace Sollenix.Global.Backend.Dto
{
	using Newtonsoft.Json;

	/// <summary>
	/// Authorization status DTO
	/// </summary>
	public class AuthStatusDto
	{
		/// <summary>
		/// Gets or sets access token
		/// </summary>
		[JsonProperty("access_token")]
		public string AccessToken { get; set; }

		/// <summary>
		/// Gets or sets token type
		/// </summary>
		[JsonProperty("token_type")]
		public string TokenType { get; set; }

		/// <summary>
		/// Gets or sets expires in seconds
		/// </summary>
		[JsonProperty("expires_in")]
		public int ExpiresInSeconds { get; set; }

		/// <summary>
		/// Gets or sets scope value
		/// </summary>
		[JsonProperty("scope")]
		public string Scope { get; set; }

		/// <summary>
		/// Gets or sets error code
		/// </summary>
		[JsonProperty("error_code")]
		public string ErrorCode { get; set; }
	}
}
