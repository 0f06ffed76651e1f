namespace Sollenix.Global.Backend.Dto
{
	using Newtonsoft.Json;

	/// <summary>
	/// Access token status DTO
	/// </summary>
	public class AccessTokenStatusDto
	{
		/// <summary>
		/// Gets or sets user name
		/// </summary>
		[JsonProperty("user_name")]
		public string UserName { get; set; }

		/// <summary>
		/// Gets or sets scope
		/// </summary>
		[JsonProperty("scope")]
		public string[] Scope { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether active
		/// </summary>
		[JsonProperty("active")]
		public bool Active { get; set; }

		/// <summary>
		/// Gets or sets expire
		/// </summary>
		[JsonProperty("exp")]
		public int Expire { get; set; }

		/// <summary>
		/// Gets or sets user info
		/// </summary>
		[JsonProperty("user")]
		public UserInfoDto User { get; set; }

		/// <summary>
		/// Gets or sets authorities
		/// </summary>
		[JsonProperty("authorities")]
		public string[] Authorities { get; set; }

		/// <summary>
		/// Gets or sets client id
		/// </summary>
		[JsonProperty("client_id")]
		public string ClientId { get; set; }

		/// <summary>
		/// Gets or sets error token
		/// </summary>
		[JsonProperty("error")]
		public string Error { get; set; }

		/// <summary>
		/// Gets or sets error description
		/// </summary>
		[JsonProperty("error_description")]
		public string ErrorDescription { get; set; }
	}
}
