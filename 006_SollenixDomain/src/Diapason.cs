namespace Sollenix.Domain
{
	/// <summary>
	/// Start and Stop bound a byte range used as an alphabet range.
	/// </summary>
	public class Diapason
	{
		public byte[] Start
		{
			get;
			set;
		}

		public byte[] Stop
		{
			get;
			set;
		}
	}
}
