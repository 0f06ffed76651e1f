namespace Sollenix.Global.Backend.Dto
{
	using Newtonsoft.Json;

	/// <summary>
	/// User info DTO class
	/// </summary>
	public class UserInfoDto
	{
		/// <summary>
		/// Gets or sets user ID
		/// </summary>
		[JsonProperty("user_id")]
		public int UserId { get; set; }
	}
}
