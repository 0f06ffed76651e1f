namespace Sollenix.CoreApi.Certificate
{
	/// <summary>
	/// Certificate profile object
	/// </summary>
	public class CertificateConfiguration
	{
		#region Public properties
		/// <summary>
		/// The system certificate store name.
		/// </summary>
		public string SystemStoreName { get; set; }
		#endregion
	}
}
