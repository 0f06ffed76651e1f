namespace Sollenix.Global.Backend.Dto
{
	using System;
	using Newtonsoft.Json;

	/// <summary>
	/// Account info DTO
	/// </summary>
	public class AccountInfoDto
	{
		/// <summary>
		/// Gets or sets email
		/// </summary>
		[JsonProperty("email")]
		public string Email { get; set; }

		/// <summary>
		/// Gets or sets time added
		/// </summary>
		[JsonProperty("time_added_iso")]
		public DateTime TimeAdded { get; set; }
	}
}
